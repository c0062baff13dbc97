using UnityEngine;

/// <summary>
/// The publisher's tools on the phone (net.zalritra.ad.ADUtils): feedback, recommending the game,
/// opening an APK upgrade, and the phone's alert dialogs. A dialog's button answers by
/// SendMessage(callBackMethod, "OK" or "Cancel") to the object callBackObj.
/// </summary>
public class ADUtils
{
	/// <summary>
	/// The payment platform of a build (ADKey.payPlatform).
	/// </summary>
	public enum PayPlatform
	{
		M91,
		IAppPay,
		GooglePay,
		V5,
		CMCC_MM,
		Cooguopay
	}

	private static AndroidJavaClass ad = null;

	private static void init()
	{
		if (ad == null)
		{
			ad = new AndroidJavaClass("net.zalritra.ad.ADUtils");
		}
	}

	public static void Feedback()
	{
		init();
		ad.CallStatic("Feedback");
	}

	public static void Recommend()
	{
		init();
		ad.CallStatic("Recommend");
	}

	public static void Upgrade(string apkUrl)
	{
		init();
		ad.CallStatic("Upgrade", apkUrl);
	}

	public static void AlertDialogOK(string title, string message, GameObject callBackObj, string callBackMethod)
	{
		init();
		ad.CallStatic("AlertDialogOK", title, message, callBackObj.name, callBackMethod);
	}

	public static void AlertDialogOKCancel(string title, string message, GameObject callBackObj, string callBackMethod)
	{
		init();
		ad.CallStatic("AlertDialogOKCancel", title, message, callBackObj.name, callBackMethod);
	}
}
