/*
 * A two-state button. Each click flips the state, swaps the sprite and sends OnToggle to targetObj
 * with the new bool, then the optional named callback. Every state change, including the initial
 * one in Awake, also writes Player.Instance.isVolumeOn.
 */
using UnityEngine;

public class UI_ToggleButton : MonoBehaviour {
	
	public UISprite toggleSprite;
	
	public GameObject targetObj;
	public string on_sprite = string.Empty;
	public string off_sprite = string.Empty;
	
	public bool isStartOn = true;
	
	public string callBackFunName_ = string.Empty;
	
	private bool btnState_ = true;
	
	void Awake ()
	{
		if(isStartOn)
		{
			btnState_ = true;
		}
		else
		{
			btnState_ = false;
		}
		
		validState();
	}
	
	void Start()
	{
	}
	
	void OnClick ()
	{
		btnState_ = !btnState_;
		validState();
		
		if(targetObj != null)
		{
			targetObj.SendMessage("OnToggle", btnState_, SendMessageOptions.DontRequireReceiver);
			// The named callback is sent after OnToggle, and only when a name is set.
			// DontRequireReceiver means a target without that method raises no error.
			if(callBackFunName_ != string.Empty)
			{
				targetObj.SendMessage(callBackFunName_, btnState_, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// ResetToOn and SetOff change the state and sprite without messaging targetObj.
	/// </summary>
	public void ResetToOn()
	{
		btnState_ = true;
		validState();
	}
	
	public void SetOff()
	{
		btnState_ = false;
		validState();
	}
	
	void validState()
	{
		if(btnState_)
		{
			toggleSprite.spriteName = on_sprite;
		}
		else
		{
			toggleSprite.spriteName = off_sprite;
		}
		
		// Every instance writes this same player flag, so the button changed last decides its
		// value.
		Player.Instance.isVolumeOn = btnState_;
	}
	
	public bool GetState()
	{
		return btnState_;
	}

}
