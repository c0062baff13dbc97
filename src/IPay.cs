using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Buying diamonds with real money. Pay asks the game server for an order at the charge point
/// (order!getAndInfo), hands it to the payment platform that ADKey.payPlatform names and passes
/// the platform's answer on to the server (order!ok when paid, order!cancel when not). PayResult
/// gets r = 1 paid, 0 not paid, -1 no order for the charge point; money is the order's diamonds.
/// The diamonds themselves are the server's: the caller polls the order (RequestOrderInfo).
/// GetMoney gives the server's balance, -1 when it cannot be read.
/// </summary>
public class IPay : MonoBehaviour
{
	public delegate void PayResult(int r, string chargePoint, string orderno, int money);
	public delegate void MoneyResult(int money);

	private string chargePoint_;
	private int quantity_;
	private string orderno_ = string.Empty;
	private int money_;
	private PayResult cb_;

	/// <summary>
	/// Starts a purchase; 1 when the order is asked for, -1 when there is nothing to buy.
	/// </summary>
	public static int Pay(string chargePoint, int quantity, PayResult cb)
	{
		if (string.IsNullOrEmpty(chargePoint) || quantity < 1)
			return -1;

		IPay pay = new GameObject("IPay").AddComponent<IPay>();
		pay.chargePoint_ = chargePoint;
		pay.quantity_ = quantity;
		pay.cb_ = cb;
		byte[] post = Encoding.UTF8.GetBytes("chargePoint=" + chargePoint + "&count=" + quantity);
		MWWW.Request(MWWW.SERVERADDR + "u3d/pay/order!getAndInfo.jsp", post).RegisterOnResultByte(pay.OnOrder).RegisterOnError(pay.OnOrderError).Begin();
		return 1;
	}

	public static void GetMoney(MoneyResult cb)
	{
		MWWW.Request(MWWW.SERVERADDR + "u3d/gameserverid!getMyMoney.jsp", null)
			.RegisterOnResultByte(delegate(byte[] data, string www)
			{
				int money;
				cb(int.TryParse(Encoding.UTF8.GetString(data), out money) ? money : -1);
			})
			.RegisterOnError(delegate(string error, string www) { cb(-1); })
			.Begin();
	}

	private void OnOrder(byte[] data, string www)
	{
		JsonData order = MyJson.ToObject(Encoding.UTF8.GetString(data));
		orderno_ = order["orderno"].ToString();
		money_ = (int)order["virmoney"];

		GameObject receiver = gameObject;
		string method = "OnPlatformAnswer";
		if (ADKey.payPlatform == ADUtils.PayPlatform.GooglePay)
		{
			// Google Play answers GooglePayCallBack, which tells the server and hands the state on.
			receiver = new GameObject("GooglePay");
			receiver.AddComponent<GooglePayCallBack>().callBackResult = gameObject;
			method = "CallBackPay";
		}
		Billing.Pay(ADKey.payPlatform.ToString(), PayConfUtils.GetPayKey(chargePoint_), orderno_, quantity_, receiver, method);
	}

	private void OnOrderError(string error, string www)
	{
		LConsole.LogWarning("IPay, 没有订单, chargePoint : " + chargePoint_ + ", " + error);
		Finish(-1);
	}

	/// <summary>
	/// The platform's answer {state, id, exorder, quantity}. A payment is passed on to the server as
	/// the platform's notice of it.
	/// </summary>
	private void OnPlatformAnswer(string rs)
	{
		int state = (int)MyJson.ToObject(rs)["state"];
		if (state == 1)
		{
			MWWW.Request(MWWW.SERVERADDR + "u3d/pay/order!ok.jsp", Encoding.UTF8.GetBytes("id=" + orderno_)).Begin();
		}
		CallBackPay(state.ToString());
	}

	/// <summary>
	/// The platform's state ("1" paid) after the server was told of a payment.
	/// </summary>
	private void CallBackPay(string state)
	{
		if (state != "1")
		{
			MWWW.Request(MWWW.SERVERADDR + "u3d/pay/order!cancel.jsp", Encoding.UTF8.GetBytes("id=" + orderno_)).Begin();
		}
		Finish(state == "1" ? 1 : 0);
	}

	private void Finish(int r)
	{
		Destroy(gameObject);
		if (cb_ != null)
			cb_(r, chargePoint_, orderno_, r == 1 ? money_ : 0);
	}
}
