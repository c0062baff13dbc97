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
			return System.Text.Encoding.UTF8.GetBytes("{\"result\":{\"upgradesuccess\":true},\"success\":true}");
		}
    }
}
