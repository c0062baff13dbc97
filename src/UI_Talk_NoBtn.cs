/*
 * The click handler has an empty body, so clicking does nothing.
 */
using UnityEngine;

public class UI_Talk_NoBtn : MonoBehaviour {

	void OnClick()
	{
	}

}
