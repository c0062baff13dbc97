/*
 * Small-game panel whose visibility drives the roll tab. Show activates the tab, and Hide
 * deactivates it and unloads both dynamically loaded prefabs. Help mode blocks hiding and rolling
 * until ExitHelpMode is called.
 */
using UnityEngine;

public class UI_SmallGamePanel : UI_PanelBase
{
	public UI_SmallGamePanel()
	{
	}
	
#region override
	public override void Show()
	{
		base.Show();
		
		UIManager.Instance.smallGame_RollTab_.gameObject.SetActive(true);
	}
	
	public void EnterHelpMode()
	{
		canHide_ = false;
		
		UIManager.Instance.smallGame_RollTab_.EnableRoll = false;
	}
	
	public void ExitHelpMode()
	{
		canHide_ = true;
	
		UIManager.Instance.smallGame_RollTab_.EnableRoll = true;
	}
	
	public override void Hide()
	{
		// In help mode Hide is ignored entirely, so nothing is deactivated or unloaded.
		if(!canHide_)
		{
			return;
		}
	
		base.Hide();
		
		UIManager.Instance.smallGame_RollTab_.gameObject.SetActive(false);
		
		DynamicUIManager.Instance.UnLoadPrefab("UI_SmallGamePanel");
		DynamicUIManager.Instance.UnLoadPrefab("SmallGameRollTab");
	}

#endregion
}
