/*
 * Forwards an SMS send result to SendCallBack on the same GameObject, then acknowledges receipt
 * through SmsUtils.
 */
using UnityEngine;
using net.zalritra.util;

public class Sms : MonoBehaviour
{

    void SmsSendCallBack(string r)
    {
        gameObject.SendMessage("SendCallBack", r);
        SmsUtils.receiveSuccess();
    }
}
