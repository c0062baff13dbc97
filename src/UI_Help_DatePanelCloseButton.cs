/*
 * Tutorial close button: hides itself and the date panel, sets ignore_first_event_, then advances
 * the help content.
 */
using UnityEngine;

public class UI_Help_DatePanelCloseButton : MonoBehaviour {

	private void OnClick ()
	{
		gameObject.SetActive (false);
		UIManager.Instance.DatePanel.Hide ();
		HelpManager.Instance.ignore_first_event_ = true;
		HelpManager.Instance.NextContent ();
	}

}
