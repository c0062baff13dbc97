/*
 * Tutorial back finger: hides the order panel, advances the help content, then hides itself.
 */
using UnityEngine;

public class UI_Help_OrderBackButton : MonoBehaviour {
	private void OnClick ()
	{
		UIManager.Instance.orderPanel.Hide ();
		HelpManager.Instance.NextContent ();
		gameObject.SetActive (false);
	}

}
