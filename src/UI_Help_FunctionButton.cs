/*
 * Tutorial finger: opens the function panel, advances the help content, then hides itself.
 */
using UnityEngine;

public class UI_Help_FunctionButton : MonoBehaviour {

	private void OnClick ()
	{
		UIManager.Instance.FunctionPanel.Show ();
		HelpManager.Instance.NextContent ();
		gameObject.SetActive (false);
	}

}
