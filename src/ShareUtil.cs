/*
 * Starts a Unity screenshot under a fixed file name and returns the full path where it is
 * expected, chosen per platform. Unity writes the file after the frame renders, not when the
 * method returns, so callers should wait before using the path.
 */
using System;
using UnityEngine;

public class ShareUtil
{

    /// <summary>
    /// 注意弱网延迟和截图延迟时间
    /// </summary>
    public const float CaptureDelayTime = 0.05f;


    public ShareUtil()
    {
    }

    //截图的默认保存路径
    //IOS:$APP_HOME/Library/Caches/*.png    IOS保存位置  其中APP_HOME是你的应用程序所在的目录
    //Android:persistentDataPath目录下
    //PC: 项目工程Assets目录同级的目录
    public static string CaptureScreen()
    {
        string appPath = string.Empty;
        string fileName = "love_girl_share";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            appPath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            appPath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            appPath = Application.dataPath;
            // Removes every "/Assets" in the path, so "C:/Proj/Assets" becomes "C:/Proj".
            appPath = appPath.Replace("/Assets", "");
        }

        // On any other platform appPath stays empty, and the result is "/love_girl_share.png".
        string screenshotPath = appPath + "/" + fileName + ".png";

        // Only the relative file name is passed here; the full path returned comes from the lines
        // above, not from this call.
        Application.CaptureScreenshot(fileName + ".png");

        return screenshotPath;
    }
}
