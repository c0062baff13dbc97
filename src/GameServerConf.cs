using System;
using System.Collections.Generic;
using UnityEngine;

//相当于服务器的配置文件
public class GameServerConf
{
	/// <summary>
	/// This is built once, on the first Get. Keys take the form "&lt;appname&gt;.&lt;setting&gt;",
	/// where appname is the last segment of the package name.
	/// </summary>
	private static Dictionary<String,String> conf = null;
	public static String Get(String key,String defValue){
		Load ();
		if (conf.ContainsKey (key)) {
			return conf[key];
		}
		return defValue;
	}
	private static void Load(){
		if (conf == null) {
			conf = new Dictionary<string, string>();
			conf.Add("perfectgirlfriend.ipay.first","2.0");
			conf.Add("www.ipay.first","2.0");
			conf.Add("perfectgirlfriend.init.money","18");

			conf.Add("pf_ziyi.ipay.first","2.0");
			conf.Add("pf_ziyi.init.money","18");
		}
	}
}
