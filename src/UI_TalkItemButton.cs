/*
 * Lights lightObj while the button is pressed, and turns it off on release or on OnResetButton.
 */
using UnityEngine;

public class UI_TalkItemButton : MonoBehaviour
{
	public GameObject lightObj;
	
	private void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			lightObj.SetActive(true);
		}
		else
		{
			lightObj.SetActive(false);
		}
	}
	
	private void OnResetButton()
	{
		lightObj.SetActive(false);
	}
}
