/// <summary>
/// Two parallel sets of plain int codes for wish rewards: item kinds 0 to 9 and planner reward
/// types 0 to 29. Both sets start at 0 for unknown, so the same number means different things in
/// each, and an int from one set has to be compared only with constants from the same set.
/// </summary>
public class  WishAwardConfig_enum
{
	public const int WishAwardItem_Zero = 0; //未知
	public const int WishAwardItem_Diamond = 1; //钻石
	public const int WishAwardItem_Gold = 2; //金币
	public const int WishAwardItem_Heart = 3; //爱心
	public const int WishAwardItem_ActionValue = 4; //体力
	public const int WishAwardItem_Nothing = 5; //谢谢参与
	public const int WishAwardItem_Image = 6; //免费图片
	public const int WishAwardItem_Video = 7; //免费视频
	public const int WishAwardItem_AllVideo = 8; //全部视频
	public const int WishAwardItem_FullActionValue = 9; //全部体力
    // 策划分类
	public const int WishAwardType_Zero = 0; //未知
	/// <summary>
	/// Diamond, gold and heart tiers follow one pattern: per their comments each step is five times
	/// the last up to the fourth tier, 4, 20, 100, 500, then the fifth doubles it to 1000.
	/// </summary>
	public const int WishAwardType_AddDiamond_4 = 1;//钻石增加4
	public const int WishAwardType_AddDiamond_20 = 2;//钻石增加20
	public const int WishAwardType_AddDiamond_100 = 3;//钻石增加100
	public const int WishAwardType_AddDiamond_500 = 4;//钻石增加500
	public const int WishAwardType_AddDiamond_1000 = 5;//钻石增加1000
	public const int WishAwardType_AddGold_240 = 6;//金币增加240
	public const int WishAwardType_AddGold_1200 = 7;//金币增加1200
	public const int WishAwardType_AddGold_6000 = 8;//金币增加6000
	public const int WishAwardType_AddGold_30000 = 9;//金币增加30000
	public const int WishAwardType_AddGold_60000 = 10;//金币增加60000
	public const int WishAwardType_AddHeart_8 = 11;//爱心增加8
	public const int WishAwardType_AddHeart_40 = 12;//爱心增加40
	public const int WishAwardType_AddHeart_200 = 13;//爱心增加200
	public const int WishAwardType_AddHeart_1000 = 14;//爱心增加1000
	public const int WishAwardType_AddHeart_2000 = 15;//爱心增加2000
	public const int WishAwardType_AddAction_20 = 16;//体力增加20
	public const int WishAwardType_AddAction_80 = 17;//体力增加80
	public const int WishAwardType_AddAction_200 = 18;//体力增加200
	public const int WishAwardType_AddAction_Full = 19;//体力全部恢复
	public const int WishAwardType_Nothing = 20; //谢谢参与
	public const int WishAwardType_UnlockPhoto_23  = 21; //解锁ID为23的图片
	public const int WishAwardType_UnlockPhoto_24  = 22; //解锁ID为24的图片
	public const int WishAwardType_UnlockVideo_21  = 23; //解锁ID为21的视频
	public const int WishAwardType_UnlockVideo_22  = 24; //解锁ID为22的视频
	public const int WishAwardType_UnlockVideo_23  = 25; //解锁ID为23的视频
	public const int WishAwardType_UnlockVideo_24  = 26; //解锁ID为24的视频
	/// <summary>
	/// These three were numbered after the unlock types, so a check like 1 to 5 for diamond rewards
	/// misses 28, and 6 to 10 for gold misses 27.
	/// </summary>
	public const int WishAwardType_AddGold_300000 = 27;//金币增加300000
	public const int WishAwardType_AddDiamond_7000 = 28;//钻石增加7000
	public const int WishAwardType_UnlockVideo_All = 29;//解锁全部视频
}
