/*
 * Receives string messages sent to its GameObject by method name, and most handlers only log them.
 * Purchase-result and SMS-sent messages are turned by SendCallback into a small JSON string and
 * forwarded with SendMessage to the callBack object's "CallBackPay" method. A version-check
 * message can quit the application and then starts login through PayIn91 when needed. Start keeps
 * a single such object alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using net.zalritra.util;


public class PayIn91Msg:MonoBehaviour
{
	/// <summary>
	/// Receives forwarded payment results; while it is null, SendCallback drops them.
	/// </summary>
	public GameObject callBack;
	
	private string  getTem= string.Empty;

	
	void Start ()
	{
		// Find returns the first active object with this name; any other copy destroys itself so
		// only one handler receives messages.
		if(GameObject.Find(gameObject.name) != gameObject)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
    private void kNdCPLoginNotification(string str)
	{
		Logger.D(this,"kNdCPLoginNotification=>"+str);
    }

    private void kNdCPBuyResultNotification(string str)
	{
		Logger.D(this,"kNdCPBuyResultNotification=>"+str);
		
		// Purchase results and SMS-sent notices both end at the same "CallBackPay" method.
		SendCallback("CallBackPay",str);
    }

    private void kNdCPNewMessageNotification(string str)
	{
		Logger.D(this,"kNdCPNewMessageNotification=>"+str);
    }

    private void kNdCPAsynPaySMSSentNotification(string str)
	{
		Logger.D(this,"kNdCPAsynPaySMSSentNotification=>"+str);
		
		SendCallback("CallBackPay",str);
    }

    private void kNdCPLeavePlatformNotification(string str)
	{
		Logger.D(this,"kNdCPLeavePlatformNotification=>"+str);
    }

    private void kNdCPSessionInvalidNotification(string str)
	{
		Logger.D(this,"kNdCPSessionInvalidNotification=>"+str);
    }

	/// <summary>
	/// kNdCPUserPortraitDidChange:(NSString *)portraitPath 用户头像发生了改变
	/// </summary>
	/// <param name="str">String.</param>
    private void kNdCPUserPortraitDidChange(string str)
	{
		Logger.D(this,"kNdCPUserPortraitDidChange=>"+str);
    }

	/// <summary>
	/// kNdCPUserInfoDidChange 用户信息发生了改变
	/// </summary>
	/// <param name="str">String.</param>
    private void kNdCPUserInfoDidChange(string str)
	{
		Logger.D(this,"kNdCPUserInfoDidChange=>"+str);
    }
   
	/// <summary>
	/// 查询支付结果完成
	/// </summary>
	/// <param name="str">String.</param>
	private void searchPayResultInfoDidFinish(string str)
	{
		Logger.D(this,"searchPayResultInfoDidFinish=>"+str);
	}

	private void SendCallback (string callbackmethod,string values)
	{
		if (callBack != null) {
			Logger.D (this, values);
			
			Dictionary<string,string> headers = VirtualServerUtils.GetParams (values);
			int state=0;

			if(headers.ContainsKey("error"))
			{
				string error=headers["error"];
				// Only an "error" value of exactly "0" counts as success; a missing key or any
				// other value leaves state 0.
				if(error=="0")
				{
					state=1;
				}
			}
			
			int quantity=1;
			
			if(headers.ContainsKey("ProductCount"))
			{
				// Defaults to 1 when absent; int.Parse throws on non-numeric text.
				quantity=int.Parse(headers["ProductCount"]);
			}
			
		

			string eOrderId=string.Empty;
			
			if(headers.ContainsKey("CooOrderSerial"))
			{
				eOrderId=headers["CooOrderSerial"];
			}
			
			
			string productId=string.Empty;
			
			if(headers.ContainsKey("ProductId"))
			{
				productId=headers["ProductId"];
			}


			//state 0：失敗 1：成功
			string json="{\"state\":" + state + ",\"id\":\"" + productId+ "\",\"exorder\":\"" + eOrderId + "\",\"quantity\":" + quantity + "}";

			// Example: error "0", ProductCount "2", CooOrderSerial "A7", ProductId "P1" give
			// {"state":1,"id":"P1","exorder":"A7","quantity":2}; values are inserted without
			// escaping.
			Logger.D(this,json);
			
			callBack.SendMessage (callbackmethod,json);	
		}
		
	}

	/// <summary>
	/// appVersionUpdateDidFinish 检测SDK版本完成
	/// updateResult 检测更新结果 0:成功 1:失败 2:强制更新客户端
	/// </summary>
	/// <param name="str">String.</param>
	void appVersionUpdateDidFinish (string str)
	{
		Logger.D(this,"appVersionUpdateDidFinish="+str);
		// Any message containing "updateResult=2" calls Quit; the login check below still runs in
		// the same call.
		if(str!=null && str.IndexOf("updateResult=2")!=-1 ){
			Application.Quit();
		}
		if(!PayIn91.isLogined())
			PayIn91.login();
	}
	
	/// <summary>
	/// 虚拟币列表
	/// </summary>
	/// <param name="str">String.</param>
	void VirShopAllItem (string str)
	{
		Logger.D(this,"VirShopAllItem"+str);
	}

	/// <summary>
	/// 购买某个商品的回调方
	/// 
	/// </summary>
	/// <param name="str">String.</param>
	void VirShopBuyProduct (string str)
	{
		Logger.D(this,"VirShopBuyProduct"+str);
	}

	/// <summary>
	/// 购买某个商品的回调方
	/// </summary>
	/// <param name="str">String.</param>
	void VirShopBuyResult (string str)
	{
		Logger.D(this,"VirShopBuyResult"+str);
	}

	/// <summary>
	/// 使用虚拟商品的回调方
	/// </summary>
	/// <param name="str">String.</param>
	void VirShopUseItem (string str)
	{
		Logger.D(this,"VirShopUseItem"+str);
	}
	
	/// <summary>
	/// 查询单个商品回调
	/// </summary>
	/// <param name="str">String.</param>
	void VirShopOneItemInfo (string str)
	{
		Logger.D(this,"VirShopOneItemInfo"+str);
	}
}
