/*
 * The press handler branches on press and release, but both branches are empty.
 */
using UnityEngine;

public class UI_Talk_OkBtn : MonoBehaviour {
	
	
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
		}
		else
		{
		}
	}

}
