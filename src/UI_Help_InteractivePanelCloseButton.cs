/*
 * Tutorial close finger: hides itself, advances the help content and sets ignore_first_event_. It
 * then re-enables rolling and hiding on the interactive roll panel before hiding that panel.
 */
using UnityEngine;

public class UI_Help_InteractivePanelCloseButton : MonoBehaviour {

	private void OnClick ()
	{
		gameObject.SetActive (false);
		HelpManager.Instance.NextContent ();
		HelpManager.Instance.ignore_first_event_ = true;
		UIManager.Instance.rollTab_interactive_.EnableRoll = true;
		UIManager.Instance.RollPanel_Interactive.canHide_ = true;
		UIManager.Instance.RollPanel_Interactive.Hide ();
	}

}
