/// <summary>
/// Goods types the game server names; the values are those of WishAwardConfig_enum.WishAwardItem_*,
/// which a wish award's wishAwardItem_ holds.
/// </summary>
public class ConstDefineGM2
{
    public enum GoodType
    {
        DIAMOND = 1,            //钻石
        GOLD = 2,               //金币
        HEART = 3,              //爱心
        ACTION_POINT_MAX = 4,   //体力
        WISH_IMAGE_VIEW = 6,    //图片
        WISH_VIDEO_VIEW = 7,    //视频
    }
}
