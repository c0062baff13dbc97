/// <summary>
/// Holds request addresses built once, when the type is initialized, by joining MWWW.SERVERADDR
/// with each path. The last one ends in an open query parameter that still needs a value.
/// </summary>
public class LoveGirlUrl
{

	public LoveGirlUrl()
	{
	}
    public static readonly string Url_LevelUpAndActiveGAme = MWWW.SERVERADDR + @"u3d/gameapp!levelUpgrade.jsp";                            //关卡升级，以及激活游戏
    public static readonly string Url_ApkUpdate = MWWW.SERVERADDR + @"u3d/gameapp!upgrade.jsp";//版本检测 检测当前游戏版本是否需要升级
    public static readonly string Url_GetUserUnusedGoods = MWWW.SERVERADDR + @"u3d/pay/paygoods!getUserUnusedGoods.jsp";//获取用户免费次数  
    public static readonly string Url_ConsumeActiveGame = MWWW.SERVERADDR + @"u3d/pay/order!isPaid.jsp?chargePoint=";//点击主界面活动按钮接口


}
