using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text;

namespace gameserver.u3d
{
    public class gameapp :MonoBehaviour
    {

		/// <summary>
		/// 获取服务器端的当前时间。post请求
		/// </summary>
		/// <returns>The date time.</returns>
       // 用于验证系统时间是否被修改过
		public static Byte[] getDateTime(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData){
			
			               // Sends the current time as Java epoch milliseconds in text, enciphered
			               // with the device id, so the client can compare it against its own
			               // clock.
			               return Encoding.UTF8.GetBytes (Http.EncryptStr (JavaDateUtils.ConverDateTimeToJavaMilliSecond (System.DateTime.Now) + "", SystemInfo.deviceUniqueIdentifier));
		}
		/// <summary>
		/// 记录用户的升级情况存储到服务器中
		/// </summary>
		/// <returns>The upgrade.</returns>
		/// <param name="requestHeader">Request header.</param>
		/// <param name="responseHeader">Response header.</param>
		/// <param name="postData">Post data.</param>
		
		public static Byte[] levelUpgrade(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData){
			// Always reports success and stores nothing.
			return System.Text.Encoding.UTF8.GetBytes("{\"result\":{\"upgradesuccess\":true},\"success\":true}");
		}
		/// <summary>
		/// Stands in for the game's server: the APK update check (post packagename, version). An update
		/// waits only when GameServerConf names a newer "&lt;packagename&gt;.apk.version" (and its ".apk.url");
		/// none is named, so the answer is {"success":true,"result":{"mustupgrade":false,"url":""}}.
		/// </summary>
		public static Byte[] upgrade(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData){
			String pkg = VirtualServerUtils.GetParamValue("packagename", requestHeader, postData);
			Version current, latest;
			// A missing or unparsable version gives known = false, which means success false and
			// no upgrade. Version.TryParse needs at least major.minor, so "1" fails.
			bool known = Version.TryParse(VirtualServerUtils.GetParamValue("version", requestHeader, postData) ?? String.Empty, out current);
			bool must = known && Version.TryParse(GameServerConf.Get(pkg + ".apk.version", String.Empty), out latest) && latest > current;
			// The URL from the config is inserted into the JSON without escaping.
			return Encoding.UTF8.GetBytes("{\"result\":{\"mustupgrade\":" + (must ? "true" : "false") + ",\"url\":\"" + (must ? GameServerConf.Get(pkg + ".apk.url", String.Empty) : String.Empty) + "\"},\"success\":" + (pkg != null && known ? "true" : "false") + "}");
		}
    }
}
