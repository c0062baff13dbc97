/*
 * Health refill button: a click runs Verify to set the cost, stat, maximum and prompt, then opens
 * the confirmation dialog.
 */
using UnityEngine;

public class UI_State_AddHealth_Btn : UI_State_Add_BaseBtn
{
	void OnClick()
	{
		Verify();
		BaseOnPress(false);
	}
	
	protected override void Verify ()
	{
		costProperty_ = Player.Instance.addHealthCostDiamondValue_;
		dstProperty_ = Player.Instance.healthValue_;
		maxValue_ = Player.MaxStateValue;
		infoStr_ = "info_quick_add_property_health";
	}
}
