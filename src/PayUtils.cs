using UnityEngine;

/// <summary>
/// The publisher's account sign-in on the phone (net.zalritra.ad.PayUtils), used before sharing.
/// </summary>
public class PayUtils
{
	private static AndroidJavaClass pay = null;

	private static void init()
	{
		if (pay == null)
		{
			pay = new AndroidJavaClass("net.zalritra.ad.PayUtils");
		}
	}

	public static bool IsLogined()
	{
		init();
		return pay.CallStatic<bool>("isLogined");
	}

	public static void Login()
	{
		init();
		pay.CallStatic("login");
	}
}
