/*
 * Asks the server whether the first-time recharge is active and records the answer in the
 * singleton's IsFirstTimeRechargeFinish flag. Setting the flag, from either reply branch, notifies
 * the general listener and unlocks the panel on true. It then calls the PayQueue listener once and
 * after that the lock listener. A request error only logs, so the flag and every listener stay as
 * they were.
 */
using UnityEngine;

public class RequestFirstTimeRecharge 
{
	public delegate void OnIsFirstTimeRechargeFinishChangeDelegate(bool isFinish);
	
	private bool isFirstTimeRechargeFinish_ = false;
	public OnIsFirstTimeRechargeFinishChangeDelegate onIsFirstTimeRechargeChange_ = null;
	public OnIsFirstTimeRechargeFinishChangeDelegate onIsFirstTimeRechargeChange_Lock_ = null;
	public OnIsFirstTimeRechargeFinishChangeDelegate onIsFristTimeRechargeChange_PayQueue_ = null;
	
	private static RequestFirstTimeRecharge instance_ = new RequestFirstTimeRecharge();
	private RequestFirstTimeRecharge()
	{
	}
	
	public bool IsFirstTimeRechargeFinish
	{
		get { return isFirstTimeRechargeFinish_; }
		set 
		{ 
			// The listeners run on every write, even when the value does not change.
			isFirstTimeRechargeFinish_ = value;
			
			//用来通知哪些需要解锁首充的游戏活动
			if(onIsFirstTimeRechargeChange_ != null)
				onIsFirstTimeRechargeChange_(value);
						
			//如果达到首充，解锁Lock
			if(value)
				UI_FirstTimeRechargePanel.UnlockLock();
			
			//首充激活到达之后解锁PayQueue
			if(onIsFristTimeRechargeChange_PayQueue_ != null)
			{
				onIsFristTimeRechargeChange_PayQueue_(value);
				//这个用了之后需要销毁
				onIsFristTimeRechargeChange_PayQueue_ = null;
			}
			
			
			
			//已完成首充后需要告诉锁
			if(onIsFirstTimeRechargeChange_Lock_!=null)
			{
				onIsFirstTimeRechargeChange_Lock_(value);	
			}

		}
	}
	
	public static RequestFirstTimeRecharge Instance
	{
		get { return instance_; }
	}
	
	public void Request()
	{
		string url = LoveGirlUrl.Url_ConsumeActiveGame + "6";
		MWWW www = MWWW.SRequest(url, null);
        www.RegisterOnResultByte(OnGetUnusedGoodResultByte).RegisterOnError(OnGetUnusedGoodWishError).Begin();
	}
	
	private void OnGetUnusedGoodWishError(string error, string www)
	{
		LConsole.LogError("OnGetUnusedGoodWishError-首充激活 - chargepint 100 - error");
	}
	
	private void OnGetUnusedGoodResultByte(byte[] data, string www)
	{
		// The received buffer goes through Http.encryptbyte with the device's unique identifier,
		// and that same buffer is then read as UTF-8 JSON.
		Http.encryptbyte(data, SystemInfo.deviceUniqueIdentifier, data.Length);
		
		string jsonStr = System.Text.Encoding.UTF8.GetString(data);
		
		LitJson.JsonData json = LitJson.JsonMapper.ToObject(jsonStr);

		if((bool)json["success"] == true)
		{
			// Stored with SecurityPrefs, but Save is called only when the player allows saving.
			SecurityPrefs.SetInt("IsConsumeActiveFinish", 1);
			if(Player.Instance.CheckCanSave()) SecurityPrefs.Save();
			
			//本地已经首充激活
			IsFirstTimeRechargeFinish = true;
			Player.Instance.isFirstRecharege_ = false;
			
			LConsole.Log("已经通过首充激活");
		}
		else
		{
			// A false reply still runs the setter, so the one-shot PayQueue listener is called
			// with false and then cleared.
			IsFirstTimeRechargeFinish = false;
			LConsole.Log("没有通过首充激活");
		}
	}
}
