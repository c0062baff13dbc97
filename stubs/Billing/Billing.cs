// Stand-in for the payment SDKs and the stores behind them (91, Google Play billing, the SMS pays,
// iPay/IAppPay, V5, Cooguo). No store is here: every purchase is refused (answered unpaid). Only a
// test's own call may set AnswerPaid, and then the purchase is answered paid.
using System.Collections;
using UnityEngine;

public static class Billing
{
	/// <summary>Set by tests only; nothing in the build sets it.</summary>
	public static bool AnswerPaid = false;

	class Store : MonoBehaviour { }

	/// <summary>
	/// Asks the platform's store to charge quantity of payKey for the game's order orderno. As the
	/// SDKs do, the store answers on a later frame by SendMessage(method, answer) to callbackObj; the
	/// answer is JSON {"state":1 paid or 0 not,"id":payKey,"exorder":orderno,"quantity":quantity}.
	/// </summary>
	public static void Pay(string platform, string payKey, string orderno, int quantity, GameObject callbackObj, string method)
	{
		Debug.Log("Billing." + platform + ".Pay(" + payKey + ", " + orderno + ", " + quantity + ") : " + (AnswerPaid ? "paid" : "refused"));
		string answer = "{\"state\":" + (AnswerPaid ? 1 : 0) + ",\"id\":\"" + payKey + "\",\"exorder\":\"" + orderno + "\",\"quantity\":" + quantity + "}";
		callbackObj.AddComponent<Store>().StartCoroutine(Answer(callbackObj, method, answer));
	}

	static IEnumerator Answer(GameObject callbackObj, string method, string answer)
	{
		yield return null;
		callbackObj.SendMessage(method, answer);
	}
}
