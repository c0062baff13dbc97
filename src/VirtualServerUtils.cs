using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using net.zalritra.util;

public class VirtualServerUtils
{
    /// <summary>
    /// Read once, when the type initializes. If the environment variable is unset, the local
    /// default address is used.
    /// </summary>
    public static readonly String SERVERADDR = Environment.GetEnvironmentVariable ("LOVEGIRL_MONEY_SERVER") ?? "http://127.0.0.1:9000/FlashGameServer/";
    private static readonly String HOST = "http://localhost/";
    public static readonly String VIRTUAL_SERVER_SECKEY = "VIRTUAL_SERVER_SECKEY_PLACEHOLDER";
    private static MD5 md5 = MD5.Create ();

    /// <summary>
    /// Only URLs that begin exactly with HOST are served by the virtual server. A null URL gives
    /// false.
    /// </summary>
    public static bool IsUseVirtualServer (String _url)
    {
        if (_url != null && _url.IndexOf (HOST) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the last dot-separated segment: "a.b.game" gives "game", and a name with no dot
    /// comes back whole. Throws if the APPPACKAGE header is absent.
    /// </summary>
    public static String GetAppName (Hashtable requestHeader)
    {
        String apppackage = (String)requestHeader ["APPPACKAGE"];
        return apppackage.Substring (apppackage.LastIndexOf (".") + 1);
    }

    //获取download/security<url>中的响应头
    public static Dictionary<String, String> GetStreamingAssetsResponseHeader (String _url)
    {
        Dictionary<String, String> responseHeader = new Dictionary<string, string> ();
        // The SECKEY header is added only for paths under /downloads/security.
        if (_url.IndexOf ("/downloads/security") != -1)
        {
            responseHeader.Add ("SECKEY", VIRTUAL_SERVER_SECKEY);
        }
        return responseHeader;
    }

    //http参数：p_<参数名>,直接取请求头中的对应参数值
    //http表单参数：从postParams中取
    public static String GetParamValue (String key, Hashtable header, byte[] postData)
    {
        // A query parameter, stored as "p_<key>" by AddGetParamsToHeader, wins over a form field
        // of the same name.
        if (header != null && header.ContainsKey ("p_" + key))
        {
            return (String)header ["p_" + key];
        }
        if (postData != null)
        {
            // The body is decoded as UTF-8 and parsed again on every call.
            Dictionary<String, String> postParams = GetParams (System.Text.Encoding.UTF8.GetString (postData));
            if (postParams.ContainsKey (key))
            {
                return postParams [key];
            }
        }

        return null;
    }

    //计算serverid的值：MD5(appname+"_"+设备唯一编号)
    public static String GetServerID (String apppackage)
    {
        // The same device and app always give the same id, because it is an MD5 of the last
        // package segment, "_" and the device id.
        String appname = apppackage.Substring (apppackage.LastIndexOf (".") + 1);
        return GetMD5Hash (appname + "_" + SystemInfo.deviceUniqueIdentifier);
    }

    /// <summary>
    /// A non-null header is filled in place and returned. The first value of a repeated key is
    /// kept. Pairs without exactly one '=', such as "a=b=c" or "flag", are dropped. Values are not
    /// URL-decoded.
    /// </summary>
    public static Hashtable AddGetParamsToHeader (String _url, Hashtable header)
    {
        if (header == null)
        {
            header = new Hashtable ();
        }
        int index = _url.IndexOf ("?");
        if (index != -1)
        {
            String param = _url.Substring (index + 1);
            String[] ps = param.Split (new char[] {'&'});
            foreach (String s in ps)
            {
                if (s.Trim ().Length > 0)
                {
                    String[] key_value = s.Split ('=');
                    if (key_value.Length == 2)
                    {
                        if (!header.ContainsKey ("p_" + key_value [0]))
                        {
                            header.Add ("p_" + key_value [0], key_value [1]);
                        }
                    }
                }
            }
        }

        return header;
    }

    //postParams Format：name1=value1&name2=value2
    public static Dictionary<String, String> GetParams (String postParams)
    {
        Dictionary<String, String> dic = new Dictionary<String, String> ();
        if (postParams != null)
        {
            String[] ps = postParams.Split (new char[] {'&'});
            foreach (String s in ps)
            {
                if (s.Trim ().Length > 0)
                {
                    String[] key_value = s.Split ('=');
                    if (key_value.Length == 2)
                    {
                        // Unlike AddGetParamsToHeader, a key repeated in the body throws here,
                        // because Dictionary.Add rejects duplicates.
                        dic.Add (key_value [0], key_value [1]);
                    }
                   
                }
            }
        }
        return dic;
    }

    //获取虚拟服务器请求的url对应的在StreamingAssets资源在手机中的路径
    public static String GetStreamingAssetsUrl (String _url)
    {
        int index = _url.IndexOf ("?");
        String subpath;
        if (index != -1)
        {
            subpath = _url.Substring (HOST.Length, index - HOST.Length);
        }
        else
        {
            subpath = _url.Substring (HOST.Length);
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            return "file:///" + Application.streamingAssetsPath + "/" + subpath;
        } else {
            return Application.streamingAssetsPath + "/" + subpath;
        }
    }

    //获取映射虚拟服务器上一个url地址应该执行的C#方法。
    //url格式：http://localhost/<命名空间路径>/<类名>!<方法名>.jsp?param1=1&param2=2
    //不带!时调用类中的execute方法
    //方法的参数样式必须是：byte[] method(Hashtable requestHeader, Dictionary<String, String> responseHeader, byte[] postData)
    public static System.Reflection.MethodInfo GetVirtualMethodInfo (String _url)
    {
        int index = _url.IndexOf ("?");
        String subpath;
        if (index != -1)
        {
            subpath = _url.Substring (HOST.Length, index - HOST.Length);
        }
        else
        {
            subpath = _url.Substring (HOST.Length);
        }
        
        // Example: "gameserver/u3d/pay/order!get.jsp" maps to class gameserver.u3d.pay.order and
        // method get. "gameserver/u3d/gameserverid.jsp" maps to gameserverid.execute. A path with
        // no '/' returns null.
        int lastIndex = subpath.LastIndexOf ("/");
        if (lastIndex != -1)
        {
            String aname = String.Empty;
            String cname = subpath.Substring (0, lastIndex).Replace ("/", ".");
            String mname = String.Empty;
            int mindex = subpath.LastIndexOf ("!");
            if (mindex == -1) {
                //兼容.jsp方式
                mindex = subpath.LastIndexOf (".jsp");
                mname = "execute";
            } else {
                // The method name runs up to the first '.' after '!'. If no '.' follows, the
                // negative length makes Substring throw.
                mname = subpath.Substring (mindex + 1, subpath.IndexOf (".", mindex) - mindex - 1);
            }
            if (mindex != -1) {
                aname = subpath.Substring (lastIndex + 1, mindex - lastIndex - 1);
            } else {
                // Reached only when the last segment has neither '!' nor ".jsp"; the whole segment
                // is then the class name.
                aname = subpath.Substring (lastIndex + 1);
            }
            String fullName = cname + "." + aname;
            Logger.D (typeof(VirtualServerUtils), fullName + "." + mname);
            // A bare type name is searched only in the calling assembly and mscorlib.
            Type type = Type.GetType (fullName);
            if (type != null)
            {
                // Only a public method with exactly this parameter list matches. Otherwise the
                // result is null.
                return type.GetMethod (mname, new Type[]{typeof(Hashtable), typeof(Dictionary<String, String>), typeof(Byte[])});
            }
        }
        return null;
    }
	
	/// <summary>
	/// Always 32 lowercase hex characters; paygoods relies on that length to recognise a stored
	/// payId.
	/// </summary>
	public static string GetMD5Hash (string input)
    {

        byte[] hash = md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes (input));

        System.Text.StringBuilder sb = new System.Text.StringBuilder ();
        for (int i=0; i<hash.Length; i++) {
            sb.Append (hash [i].ToString ("x2"));
        }
        return sb.ToString ();
    }
}
