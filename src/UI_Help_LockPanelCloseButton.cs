/*
 * Tutorial close finger: hides itself, advances the help content, sets ignore_first_event_, then
 * hides the lock panel.
 */
using UnityEngine;

public class UI_Help_LockPanelCloseButton : MonoBehaviour {

	private void OnClick ()
	{
		gameObject.SetActive (false);
		HelpManager.Instance.NextContent ();
		HelpManager.Instance.ignore_first_event_ = true;
		UIManager.Instance.LockPanel.Hide ();
	}

}
