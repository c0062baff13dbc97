/*
 * Tutorial finger: shows the order panel, advances the help content, then hides itself.
 */
using UnityEngine;

public class UI_Help_OrderButton : MonoBehaviour {

	private void OnClick ()
	{
		UIManager.Instance.orderPanel.Show ();
		HelpManager.Instance.NextContent ();
		gameObject.SetActive (false);
	}

}
