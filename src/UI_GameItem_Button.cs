/*
 * Forwards a click on its button to the linked UI_GameItem's OnClick.
 */
using UnityEngine;
using Mars;
using LuaInterface;

public class UI_GameItem_Button : MonoBehaviour {

	public UI_GameItem gameItem_;

	private void OnClick()
	{
		gameItem_.OnClick ();
	}
}
