/*
 * Polls the server for the state of recharge orders and shows each finished one. Request sends a
 * lookup. A pending reply or a request error schedules another lookup after a growing delay, a
 * done reply is queued, and a failed reply stops polling. Update is a plain method here and must
 * be called from outside; it shows queued results one at a time while the info dialog is closed.
 * countDict_ holds, for each order still being polled, its position in IntervalArray.
 */
using LitJson;
using System.Collections.Generic;
using LoveGirl;
using System.Text;

public class RequestOrderInfo 
{
	/// <summary>
	/// Seconds to wait before each retry: 18 steps totalling 290 seconds before polling stops.
	/// </summary>
	private static readonly float[] IntervalArray = new float[]{2, 4, 6, 8, 10, 10, 10, 10, 10, 10, 20, 20, 20, 30, 30, 30, 30, 30};
	private static RequestOrderInfo instance_ = new RequestOrderInfo();
	private Dictionary<string, int> countDict_ = new Dictionary<string, int>();
	
	public static RequestOrderInfo Instance
	{
		get { return instance_; }
	}
	
	private List<RechargeResult> resultQueue_ = new List<RechargeResult>();
		
	public RequestOrderInfo()
	{
	}
		
	public void Request(string orderStr)
	{
		string url = MWWW.SERVERADDR + "u3d/pay/order!find.jsp?id=" + orderStr;
		LConsole.Log("RequestOrderInfo, url : " +  url);
		MWWW.Request(url, null).RegisterOnResultByte(OnResultByte).RegisterOnError(OnError).Begin();
		
		// Only the first call for an order sets its counter to 1. Timer retries come back through
		// this method and keep the existing count.
		if(!countDict_.ContainsKey(orderStr))
			countDict_[orderStr] = 1;
	}
	
	public void Update()
	{
		if(resultQueue_.Count <= 0)
			return;
		
		UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
		// While the dialog is open, results wait in the queue for a later Update.
		if(dlg.gameObject.activeSelf)
		{
			LConsole.Log("已经打开了提示对话框");
			return;
		}
		
		RechargeResult result = resultQueue_[0];
		resultQueue_.RemoveAt(0);
		
		//既然已经充值成功了, 那么就需要将本地的钻石币的值设置为my_diamond
		//避免这样一种情况 : 上次最后出现的钻石币的个数不对(比如说是开了GM模式或者是保存失败了)
		//那么等以后充值了，也会显示错误的钻石币的值，所以要修正过来
		
		Player.Instance.diamondValue_.Value = result.my_diamond_;
		
		string infoStr = Localization.instance.Get("info_recharge_result_info");
		// money_ is divided by 100 in integer arithmetic before it goes into the text, so 600
		// becomes 6.
		infoStr = infoStr.Replace("#rmb#", (result.money_/ 100).ToString());
		infoStr = infoStr.Replace("#diamond#", result.diamond_.ToString());
		LConsole.Log("RequestOrderInfo, Show Dlg Text : " + infoStr);
		
		dlg.textLabel.text = infoStr;
		dlg.Show();
		
		// For the first-time recharge point, PayQueue's one-shot listener is registered before the
		// check so that the reply reaches it.
		if(GameBuildSetting.IsFirstTimeRechargePoint(result.chartePoint_))
		{
			RequestFirstTimeRecharge.Instance.onIsFristTimeRechargeChange_PayQueue_ = PayQueue.OnIsFirstTimeRechargeFinish;	
			RequestFirstTimeRecharge.Instance.Request();
		}
	}
	
	private void OnResultByte(byte[] bytes, string www)
	{
		string responseStr = System.Text.Encoding.UTF8.GetString(bytes);
		LConsole.Log("RequestOrderInfo, JsonStr : " + responseStr);
		
		JsonData jsonData = JsonMapper.ToObject(responseStr);
		
		int state = (int)jsonData["state"];
		string orderId = jsonData["id"].ToString();
		int money = (int)jsonData["money"];
        int diamond = (int)jsonData["diamond"];
        int myDiamond = (int)jsonData["my_diamond"];
		string chartPoint = jsonData["charge_point"].ToString();
				
		// All fields are read before this check. An empty id stops here and leaves any counter for
		// the order as it is.
		if(string.IsNullOrEmpty(orderId))
		{
			LConsole.Log("服务器中不存在这个订单号");
			return;
		}
		
		if(state == 1)
		{
			LConsole.Log("RequestOrderInfo成功， order ： " + orderId + "; money : " + money + "; diamond : " + diamond);
			
			RechargeResult result = new RechargeResult();
			result.orderId_ = orderId;
			result.money_ = money;
			result.diamond_ = diamond;
            result.my_diamond_ = myDiamond;
			result.chartePoint_ = chartPoint;
			resultQueue_.Add(result);
			
			countDict_.Remove(orderId);
		}
		else
		if(state == 0)
		{
			LConsole.Log("RequestOrderInfo，订单还未处理");
			DelayRequest(orderId);
		}
		else
		if(state == -1)
		{
			LConsole.Log("RequestOrderInfo，失败，不再请求, orderId : " + orderId);
			countDict_.Remove(orderId);
		}
	}
	
	private void DelayRequest(string orderStr)
	{
		LConsole.Log("RequestOrderInfo, DelayRequest, order id : " + orderStr);

		if(!countDict_.ContainsKey(orderStr))
		{
			LConsole.LogError("DelayRequest, orderId不存在与countDict_中");
			return;
		}

		// For example, the first delay uses count 1 and waits 2 seconds, and the 18th uses count
		// 18 and waits 30 seconds. The next attempt finds 19 and removes the order.
		int count = countDict_[orderStr];
		if(count > IntervalArray.Length)
		{
			LConsole.LogError("RequestOrderInfo， 已请求了" + IntervalArray.Length + "次, 不再请求");
			countDict_.Remove(orderStr);
			return;
		}
		
		float timeOut = IntervalArray[count-1];
		countDict_[orderStr] = count + 1;
		Timer timer = TimerManager.Instance.Create(timeOut, true, 1, true, OnDelayRequestTimeOut);
		timer.userValuesStr_ = orderStr;
	}
	
	private void OnDelayRequestTimeOut(Timer timer)
	{
		LConsole.Log("OnDelayRequestTimeOut, userValueStr : " + timer.userValuesStr_);
		Request(timer.userValuesStr_);
	}
	
	private void OnError(string error, string www)
	{
		LConsole.LogError("RequestOrderInfo OnError! : " + error + ";   www : " + www);
		
		string prefix = "u3d/pay/order!find.jsp?id=";
		// The order id is everything after the lookup prefix in the request URL, so a URL ending
		// in the prefix followed by ABC gives ABC.
		int index = www.IndexOf(prefix);
		index += prefix.Length;
		string orderId = www.Substring(index);
		DelayRequest(orderId);
	}
	
	public class RechargeResult
	{
		public string orderId_;
		public int money_;
		public int diamond_;
        public int my_diamond_;
		public string chartePoint_;
	}
}
