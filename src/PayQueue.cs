/*
 * Starts a payment through IPay and handles its result. On success the callback raises the
 * recharge achievement count, records whether this was the first payment, advances the tutorial
 * step, and requests the order details. OnIsFirstTimeRechargeFinish grants the first-recharge
 * award and, when the award panel prefab is loaded, requests the level bonus.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PayQueue : MonoBehaviour
{
	public void Pay(int ChargePoint, int Quantity, string exOrderNo, int price, int keyFlag)
	{
		IPay.Pay(ChargePoint.ToString(), Quantity, new IPay.PayResult(CallBackPay));
	}
	
	/// <summary>
	/// A result of 1 counts as success; any other value only logs a warning.
	/// </summary>
	private void CallBackPay(int r, string chargePoint, string orderno, int money)
	{
		if (r == 1) {
			LConsole.Log("支付成功 chargePoint : " + chargePoint + "，订单号 ： " + orderno );
			
			AchievementManager.Instance.conditionDict_[ "recharge_count" ].Value++ ;
			
			// The flag is read before being cleared, so only the first successful payment sees the
			// default 1.
			bool is_first = SecurityPrefs.GetInt( "pay_first", 1 ) == 1;
			SecurityPrefs.SetInt( "pay_first", 0 );
			
			if( HelpManager.Instance.is_finger_recharge_item )
			{
				Player.Instance.ResetRechargeFactor();
				HelpManager.Instance.is_finger_recharge_item = false;
				HelpManager.Instance.NextContent();
			}
				
			// The event 43 prompt is flagged only on a first payment while that event is
			// unfinished.
			if( !HelpManager.Instance.IsEventFinish( 43 ) && is_first )
			{
				UIManager.Instance.rechargePanel.showEvent_43_ = true;
			}
			
			RequestOrderInfo.Instance.Request( orderno );
		} else {
			LConsole.LogWarning( "CallBackPay, 支付失败, chargePoint : " + chargePoint + ", 订单号 : " + orderno );
		}
	}
	
	private String GetRealOrderId( string orderId )
	{
		// Returns the part before the first underscore; for example, "123_4" gives "123".
		int nIdx = orderId.IndexOf( "_" );
		var result = orderId.Substring( 0, nIdx );
		return result;
	}
	
	public static void OnIsFirstTimeRechargeFinish( bool isFinish )
	{
		if( isFinish )
		{
			StatisticalUtils.OnEvent(
				"first_charge",
				"finish",
				Player.Instance.heartLevel_.Value.ToString() );
			
			UI_FirstTimeRechargePanel.GiveAward(); 
	
			// The bonus request uses the award panel's callbacks, so it is made only when that
			// prefab is loaded.
			if( DynamicUIManager.Instance.IsPrefabLoaded( "UI_AwardPanel" ) )
			{
				UI_AwardPanel panel = UIManager.Instance.AwardPanel;
				List<int> param;
				param = new List<int>();
				param.Add( Player.Instance.heartLevel_.Value );
				RequestLevelGainBonus.Instance.Request(
					new RequestLevelGainBonus.RequestResultDelegate( panel.OnSuccess_ChangeDiamond ),
					new RequestLevelGainBonus.RequestResultDelegate( panel.OnError_ChangeDiamond ),
					param );
			}
			
		}
	}
}
