/*
 * Requests the level-up diamond bonus for the last level in a given list, one request at a time.
 * Request stores the callbacks and the list. Each of the three outcome handlers clears the busy
 * flag, reports through the stored callbacks with that same list, and then drops the list.
 */
using LitJson;
using System.Collections.Generic;

public class RequestLevelGainBonus
{
	private static RequestLevelGainBonus instance_ = new RequestLevelGainBonus();
	
	public delegate void RequestResultDelegate(int diamond, int extraDiamond, List<int> targetLevelList);
	public event RequestResultDelegate onSuccess_;
	public event RequestResultDelegate onError_;
	
	/// <summary>
	/// True while a request is in flight; Request returns without doing anything while it is set.
	/// </summary>
	private bool isResquesting_ = false;
	
	private List<int> targetLevelList_;
	
    private RequestLevelGainBonus() 
	{
	}
	
    public static RequestLevelGainBonus Instance
    {
        get
        {
            return instance_;
        }
    }
	
	public void Request(RequestResultDelegate onSuccess, RequestResultDelegate onError, List<int> targetLevelList)
	{
		if(targetLevelList == null) return;
		
		if(targetLevelList.Count <= 0) return;
			
		if(isResquesting_) return;
		
		isResquesting_ = true;
			
		// Assignment replaces any earlier handlers, so only this call's callbacks receive the
		// outcome. Null callbacks are skipped when the outcome is reported.
		this.onSuccess_ = onSuccess;
		this.onError_ = onError;
		this.targetLevelList_ = targetLevelList;
		
		// The last entry names the level, so for {5, 6, 7} the URL ends in level=7. The request
		// times out after 20 seconds.
		int levelNumber = targetLevelList[targetLevelList.Count-1];
		
		string url = "u3d/level!gainBonus.jsp?level=" + levelNumber.ToString();
		LConsole.Log("请求升级的钻石币奖励 url : " + url);
		MyWWWWithTimeOut_Request.Request(MWWW.SERVERADDR + url, OnGainBonus, OnGainBonusError, OnGainBonusTimeOut, 20f);
	}
	
	private void OnGainBonus(byte[] r, string www)
	{
		// The busy flag is cleared first, so a callback can start a new request, whose level list
		// is then kept.
		isResquesting_ = false;
		
		string jsonStr = System.Text.Encoding.UTF8.GetString(r);
		LConsole.Log("OnGainBonus, jsonStr : " + jsonStr);
		JsonData json = JsonMapper.ToObject(jsonStr);
		
		if((bool)json["success"] == true)
		{
			// Both counts come from the result object. A failure reply, an error or a timeout
			// reports 0 and 0 to onError_ instead.
			int diamond = int.Parse(json["result"]["levelbonus"].ToString());
        	int extraDiamond = int.Parse(json["result"]["chargebonus"].ToString());
			
			LConsole.Log("OnGainBonus, success, levelbonus : " + diamond + ";  chargebonus : " + extraDiamond);
			
			if(onSuccess_ != null)
				onSuccess_(diamond, extraDiamond, targetLevelList_);
		}
		else
		{
			LConsole.Log("OnGainBonus, failed");
			if(onError_ != null)
				onError_(0, 0, targetLevelList_);
		}
		
		if(!isResquesting_) targetLevelList_ = null;
	}
	
	private void OnGainBonusError(string error, string www)
	{
		isResquesting_ = false;
		
		LConsole.Log("OnGainBonusError : " + error);
		if(onError_ != null)
			onError_(0, 0, targetLevelList_);
		
		if(!isResquesting_) targetLevelList_ = null;
	}
	
	private void OnGainBonusTimeOut()
	{
		isResquesting_ = false;
		
		LConsole.Log("OnGainBonusTimeOut");
		if(onError_ != null)
			onError_(0, 0, targetLevelList_);
		
		if(!isResquesting_) targetLevelList_ = null;
	}
}
