/*
 * Base for stat refill buttons: a subclass fills the four fields in Verify, then
 * BaseOnPress(false) shows the shared dialog with the prompt's #diamond# placeholder replaced by
 * the cost. On OK the diamonds are spent and the stat is set to maxValue_; with too few diamonds
 * the dialog switches to a no-diamond message and its handlers are cleared.
 */
using UnityEngine;

public class UI_State_Add_BaseBtn : MonoBehaviour
{
	protected PropertyCrypt<int> costProperty_;
	protected PropertyCrypt<int> dstProperty_;
	protected int maxValue_;
	protected string infoStr_ = string.Empty;
	
	protected void BaseOnPress (bool isPressed)
	{
		if (!isPressed)
		{
			UIManager.Instance.infoDialogPanel.OnOkFunc = OnOk;
			UIManager.Instance.infoDialogPanel.OnNoFunc = OnNo;
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = infoStr_;
			string showText = UIManager.Instance.infoDialogPanel.textLabel.text;
			UIManager.Instance.infoDialogPanel.textLabel.text = showText.Replace("#diamond#",costProperty_.Value.ToString());
			UIManager.Instance.infoDialogPanel.Show();
		}
	}
	
	protected virtual void Verify()
	{}
	
	bool OnOk()
	{
		if (Player.Instance.diamondValue_.Value < costProperty_.Value)
		{
			UIManager.Instance.infoDialogPanel.OnOkFunc = null;
			UIManager.Instance.infoDialogPanel.OnNoFunc = null;
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_add_property_no_diamond";
			
			return false;
		}
		
		Player.Instance.diamondValue_.Value -= costProperty_.Value;
		
		// The stat is set straight to the maximum whatever its current value, e.g. 40 becomes
		// maxValue_.
		dstProperty_.Value = maxValue_;
		
		return true;
	}
	
	bool OnNo()
	{
		return true;
	}
}
