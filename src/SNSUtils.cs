/*
 * Wraps a Java share class that init creates once and then reuses. Each share overload passes the
 * callback object's name, the text and, optionally, image bytes or a picture path.
 */
using System;
using UnityEngine;

public class SNSUtils : MonoBehaviour
{
    private static AndroidJavaClass sns = null;

    public static void init()
    {
        if (sns == null)
        {
            sns = new AndroidJavaClass("net.zalritra.ad.SNSUtils");
        }
    }
    public static void share(GameObject callBackObj, String text)
    {
        init();
        if (sns != null)
        {
            sns.CallStatic("Share", callBackObj.name, text);
        }
    }

    public static void share(GameObject callBackObj, String text, byte[] bytes)
    {
        init();
        if (sns != null)
        {
            sns.CallStatic("Share", callBackObj.name, bytes, text);
        }
    }

    /// <summary>
    /// Sharing a picture path requires a login: when the user is not logged in, this call starts
    /// the login and does not share.
    /// </summary>
    public static void share(GameObject callBackObj, String text, string picPath)
    {
        init();
        if (sns != null && PayUtils.IsLogined())
        {
            sns.CallStatic("Share", callBackObj.name, picPath, text);
        }
        else if (sns != null)
        {
            PayUtils.Login();
        }
    }
}
