/*
 * On click, sends OnCloseButton to receiver and its parent objects.
 */
using UnityEngine;

public class UI_CloseButton : MonoBehaviour
{
	void OnClick()
	{
		LConsole.LogWarning("   ######## 关闭");
		receiver.SendMessageUpwards("OnCloseButton");
	}

	public GameObject receiver;
}
