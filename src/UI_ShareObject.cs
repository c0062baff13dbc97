/*
 * A share result callback that re-enables the share button whatever the result.
 */
using UnityEngine;

public class UI_ShareObject : MonoBehaviour 
{	
	void ShareCallBack(string result)
	{
		UI_ShareButton.canClick_ = true;
	}
}
