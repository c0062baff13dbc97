/*
 * Handles a payment result given as a JSON string: state 1 confirms the order to the server, then
 * the state is forwarded as text to callBackResult and the GameObject destroys itself unless it is
 * named AD.
 */
using System;
using System.Text;
using UnityEngine;
using net.zalritra.util;

public class GooglePayCallBack : MonoBehaviour
{

    public GameObject callBackResult;

    void CallBackPay(string rs)
    {
        Logger.D(this, "pay call back result=" + rs);
        var jd = MyJson.ToObject(rs);
        int state = (int)jd["state"];

        if (state == 1)
        {
            // The id field holds a pay key, which is mapped back to the charge point the server
            // request needs.
            string id = PayConfUtils.GetIdByPayKey((string)jd["id"]);
            string exorder = (string)jd["exorder"];
            MWWW.Request(MWWW.SERVERADDR + "u3d/pay/order!ok.jsp", Encoding.UTF8.GetBytes("chargePoint=" + id + "&id=" + exorder)).Begin();

        }

        if (callBackResult != null)
        {
            callBackResult.SendMessage("CallBackPay", state + string.Empty);
        }

        if (this.gameObject.name != "AD")
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }

    }
}
