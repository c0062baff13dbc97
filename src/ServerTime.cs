/*
 * Fetches the current time from the server. The UTF-8 reply goes through Http.DecryptStr with the
 * device identifier, is parsed as Java-style milliseconds, and reaches the callback as a DateTime.
 * Any failure in transport, decryption or parsing calls the callback with null instead.
 */
using System.Text;
using System;

using net.zalritra.util;

public class ServerTime
{
    public delegate void ServerTimeResult(object currentTime);

    private static readonly string url = MWWW.SERVERADDR + "u3d/gameapp!getDateTime.jsp";
    private static event ServerTimeResult onResult;
    public static void GetCurrentTime(ServerTimeResult onTimeResult)
    {
        // Assignment replaces any earlier callback, so only the latest caller is answered.
        onResult = onTimeResult;
        MWWW.Request(url, null).RegisterOnResultByte(OnByte).RegisterOnError(OnError).Begin();
    }

    private static void OnByte(byte[] data, string www)
    {
        try
        {
            String srvTime = Encoding.UTF8.GetString(data);
            srvTime = Http.DecryptStr(srvTime, UnityEngine.SystemInfo.deviceUniqueIdentifier);

            DateTime dt = JavaDateUtils.ConvertJavaMiliSecondToDateTime(long.Parse(srvTime));
            onResult(dt);
        }
        catch (Exception e)
        {
            Logger.W(typeof(ServerTime), "ServerTime." + e.StackTrace);
            onResult(null);
        }
    }

    private static void OnError(string error, string www)
    {
        onResult(null);
    }
}
