/*
 * Wraps native SDK functions, linked into the app binary, behind static methods the game can call
 * on any platform. Nearly every wrapper first returns early in the Windows or macOS editor or on
 * Android, with a fixed default where it must return a value. As a result only other players, such
 * as iOS builds, reach native code. PayAsyn and GetIOSCallBack skip that check. GetIOSCallBack
 * supplies the persistent object holding PayIn91Msg, whose methods receive messages by name.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using net.zalritra.util;


public class PayIn91
{
    /// <summary>
    /// "__Internal" binds these externs to symbols linked statically into the player executable, as
    /// on iOS, rather than to a separate library; calling one where the symbol is absent throws at
    /// run time.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void U3dNdSetAppId(int appId);

    [DllImport("__Internal")]
    private static extern void U3dNdSetAppKey(string appKey);

    [DllImport("__Internal")]
    private static extern int U3dNdLogin(int nFlag);

    [DllImport("__Internal")]
    private static extern int U3dNdSetDebugMode(int nFlag);

    [DllImport("__Internal")]
    private static extern int U3dNdCheckUpdate(int nFlag);

    /// <summary>
    /// Like most externs here, its int result is dropped by the wrapper that calls it.
    /// </summary>
    [DllImport("__Internal")]
    private static extern int U3dNdUniPayForCoin(string cooOrderSerial, int needPayCoins, string payDescription);

    [DllImport("__Internal")]
    private static extern int U3dNdSetScreenOrientation(int orientation);

    [DllImport("__Internal")]
    private static extern int U3dNdLogout(int nFlag);

    [DllImport("__Internal")]
    private static extern bool U3dNdIsLogined();

    [DllImport("__Internal")]
    private static extern bool U3dNdEnterPlatform(int nFlag);

    [DllImport("__Internal")]
    private static extern long U3dNdGetUin();

    [DllImport("__Internal")]
    private static extern int U3dNdUniPayAsyn(string cooOrderSerial, string productId, string productName, double productPrice, double productOriginalPrice,
        int productCount, string payDescription);

    [DllImport("__Internal")]
    private static extern void U3dNdShare(string context, string imaPath);

    [DllImport("__Internal")]
    private static extern void U3dNdFeedback();

    [DllImport("__Internal")]
    private static extern void U3dNdGetVirtualShop(int page);

    [DllImport("__Internal")]
    private static extern void U3dNdGetBuyItem(int page);

    [DllImport("__Internal")]
    private static extern void U3dNdBuyVirtualItem(string productID, int count);

    [DllImport("__Internal")]
    private static extern void U3dNdUseVirualItem(string productID);


    [DllImport("__Internal")]
    private static extern void U3dFindVirtualItem(string productID);

	
	/// <summary>
	///  获取虚拟币列表
	/// </summary>
	/// <param name="page">Page.</param>
    public static void VirShopGetShopItem(int page)
    {
        // The guard repeated in nearly every wrapper: in the desktop editors and on Android the
        // call does nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        // Results are not returned; the page number is passed through unchecked.
        U3dNdGetVirtualShop(page);
        return;
    }

	/// <summary>
	/// 获取玩家虚拟币列表
	/// </summary>
	/// <param name="page">Page.</param>
    public static void VirShopGetHoldItem(int page)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        U3dNdGetBuyItem(page);
        return;
    }
	/// <summary>
	/// 購買虛擬幣
	/// </summary>
	/// <param name="productID">Product I.</param>
	/// <param name="count">Count.</param>
    public static void VirShopBuyItem(string productID, int count)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        // Product id and count go to native code without validation.
        U3dNdBuyVirtualItem(productID, count);
        return;
    }

	/// <summary>
	/// 查詢商品
	/// </summary>
	/// <param name="productID">Product I.</param>
    public static void VirShopFindItem(string productID)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        // Starts a lookup; nothing comes back through this method.
        U3dFindVirtualItem(productID);
        return;
    }

	/// <summary>
	/// 使用虛擬幣
	/// </summary>
	/// <param name="productID">Product I.</param>
    public static void VirShopUseItem(string productID)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        U3dNdUseVirualItem(productID);
        return;
    }
	
	/// <summary>
	/// 分享
	/// </summary>
	/// <param name="context">Context.</param>
	/// <param name="imaPath">Ima path.</param>
    public static void Share(string context, string imaPath)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        // Text and image path are passed as given; no check that the file exists.
        U3dNdShare(context, imaPath);
        return;
    }
	
	/// <summary>
	/// 意见反馈
	/// </summary>
    public static void Feedback()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        U3dNdFeedback();
        return;
    }
	/// <summary>
	/// appId
	/// </summary>
	/// <param name="appID">App I.</param>
    public static void setAppId(int appID)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        // The id and key setters perform no checks; native code receives the values as given.
        U3dNdSetAppId(appID);
        return;
    }

    public static void setAppKey(string appKey)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        U3dNdSetAppKey(appKey);
        return;
    }

	/// <summary>
	/// 登录 用户中心
	/// </summary>
    public static void login()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        // Flag 0 is passed and the returned code discarded, so the caller learns nothing here
        // about success.
        U3dNdLogin(0);
    }

	
	/// <summary>
	/// debug模式
	/// </summary>
	/// 
    public static void debugMode()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return;
        // Passes flag 0 and discards the returned code.
        U3dNdSetDebugMode(0);
    }

	/// <summary>
	/// 购买91币
	/// </summary>
	/// <param name="cooOrderSerial">Coo order serial.</param>
	/// <param name="needPayCoins">Need pay coins.</param>
	/// <param name="payDescription">Pay description.</param>
	public static void payForCoin(string cooOrderSerial, int needPayCoins, string payDescription)
	{
		if (Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.Android)
			return;
		// The returned code is discarded.
		U3dNdUniPayForCoin(cooOrderSerial, needPayCoins, payDescription);
	}

	
	/// <summary>
	/// 横竖屏切换
	/// </summary>
    public static void U3dNdSetScreenOrientation()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
        || Application.platform == RuntimePlatform.OSXEditor
        || Application.platform == RuntimePlatform.Android)
            return;
        // Only Landscape sends 3; every other orientation, LandscapeRight included, sends 1.
        if (Screen.orientation == ScreenOrientation.Landscape)
        {
            U3dNdSetScreenOrientation(3);
        }
        else
        {
            U3dNdSetScreenOrientation(1);
        }
	}
	
	/// <summary>
	/// 退出登录
	/// </summary>
    public static void loginOut()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        // Passes flag 0; the result is dropped.
        U3dNdLogout(0);
    }

	/// <summary>
	/// 是否登录
	/// </summary>
	/// <returns><c>true</c> if is logined; otherwise, <c>false</c>.</returns>
    public static bool isLogined()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return false;
        return U3dNdIsLogined();
    }
	/// <summary>
	/// 进入91平台
	/// </summary>
    public static void enter91()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
             || Application.platform == RuntimePlatform.OSXEditor
             || Application.platform == RuntimePlatform.Android)
            return;
        // The native bool result is discarded.
        U3dNdEnterPlatform(0);
    }
	
	/// <summary>
	/// 检测版本更新
	/// </summary>
	/// <returns><c>true</c>, if update was checked, <c>false</c> otherwise.</returns>
    public static bool checkUpdate()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return true;
        U3dNdCheckUpdate(0);
        return false;
    }

	/// <summary>
	/// 获取玩家ID
	/// </summary>
	/// <returns>The player I.</returns>
    public static long getPlayerID()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.Android)
            return 0;
        return U3dNdGetUin();
    }

    /// <summary>
    /// 异步 购买虚拟商品
    /// </summary>
    /// <param name="cooOrderSerial">购买流水号,256长度</param>
    /// <param name="productId">91后台申请的商品id</param>
    /// <param name="productName">商品名称 </param>
    /// <param name="productPrice">商品价格 游戏币计价</param>
    /// <param name="productOriginalPrice">商品原价 游戏币计价</param>
    /// <param name="productCount">购买数量</param>
    /// <param name="payDescription">支持透传的回传参数，购买验证时原样回传</param>
    /// <returns>购买是否成功提交到买币校验服务器</returns>
	public static int PayAsyn(string cooOrderSerial, string productId, string productName, double productPrice, double productOriginalPrice,
        int productCount, string payDescription)
    {
       // Unlike the other wrappers, this one has no platform check and returns the native code
       // unchanged.
       return U3dNdUniPayAsyn(cooOrderSerial, productId, productName, productPrice, productOriginalPrice, productCount, payDescription);
		
    }

	
	/// <summary>
	/// 获取IOS callback对象
	/// </summary>
	/// <returns>The IO scall back.</returns>
    public static GameObject GetIOSCallBack()
    {
		// GameObject.Find matches active objects by name, so an existing callback object is
		// reused; otherwise a new one is created with PayIn91Msg attached.
		GameObject obj=GameObject.Find("IOS_PayCallback");
		if(!obj){
			obj=new GameObject("IOS_PayCallback");
			obj.AddComponent<PayIn91Msg>();
		}
		
        return obj;
    }
}
