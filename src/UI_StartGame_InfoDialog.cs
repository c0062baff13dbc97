/*
 * Confirm dialog whose OK and No handlers call optional callbacks. A callback that returns false
 * keeps the dialog open, and a missing callback simply hides it.
 */
using UnityEngine;

public class UI_StartGame_InfoDialog : UI_PanelBase {
	
	public UILabel textLabel;
	
	public delegate bool ButtonDelegate();
	
	public ButtonDelegate OnOkFunc;
	
	public ButtonDelegate OnNoFunc;
	
	public override void Show()
	{
		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hide clears both callbacks, so they must be set again before each Show.
	/// </summary>
	public override void Hide()
	{
		this.gameObject.SetActive(false);
		
		OnOkFunc = null;
		OnNoFunc = null;
	}
	
	void OnOk()
	{
		bool allowHide = true;
		if(OnOkFunc != null)
			allowHide = OnOkFunc();
		
		if(allowHide)
			Hide();
	}
	
	void OnNo()
	{
		bool allowHide = true;
		if(OnNoFunc != null)
			allowHide = OnNoFunc();
		
		if(allowHide)
			Hide();
	}
}
