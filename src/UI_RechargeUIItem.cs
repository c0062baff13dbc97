/*
 * A recharge list entry that starts a purchase through the pay queue for its RechargeConfig and
 * shows a discount badge when a cut applies.
 */
using UnityEngine;

public class UI_RechargeUIItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descLabel;
	public UISprite iconSprite;

	public GameObject youHuiObj_;
	public UILabel youHuiLabel_;
	public RechargeConfig cf_;

	//===================
	void OnItemClick()
	{
		LConsole.Log("购买按钮：click");
		
		StatisticalUtils.OnEvent("click_charge",this.cf_.chargeCode_.ToString());
		
		// Without network reachability, the no-network dialog is shown and no payment is queued.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("没有网络连接，无法充值");
			UIManager.Instance.ShowNoNetworkDialog();
		}
		else
		{
			UIManager.Instance.payQueue.Pay(cf_.chargeCode_,1,cf_.identifier_,0,0);
		}
	}

	/// <summary>
	/// 是否打折，刷新UI
	/// </summary>
	public void RefreshOffUI()
	{
		youHuiObj_.SetActive(false);
		
		string chargeCode = this.cf_.chargeCode_.ToString();
		
		if(RechargeCutConfig.dict_.ContainsKey(chargeCode))
		{
			RechargeCutConfig offConfigData = RechargeCutConfig.dict_[chargeCode];

			
       		// A cut of about 1 means no discount, so the badge stays hidden. Otherwise it shows
       		// the cut as a whole percentage rounded down; for example, 0.5 gives 50.
       		if (Mathf.Approximately(offConfigData.cut_,1))
			{				
				return;
			}
			
			youHuiObj_.SetActive(true);
			int tempInt = Mathf.FloorToInt(offConfigData.cut_ * 100);
			youHuiLabel_.text = tempInt.ToString();
		}
	}
}
