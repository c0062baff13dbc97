using UnityEngine;

public class UI_Help_SkipButton : MonoBehaviour {

	/// <summary>
	/// The help panel's skip button: the tutorial is skipped.
	/// </summary>
	private void OnClick ()
	{
		HelpManager.Instance.Skip ();
	}

}
