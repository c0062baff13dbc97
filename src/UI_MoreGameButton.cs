/*
 * On click, puts a localization key into the start screen's info dialog and shows it.
 */
using UnityEngine;

public class UI_MoreGameButton : MonoBehaviour {

	private void OnClick()
	{
		LConsole.Log("按钮 : 进入官网");

		StartGame.Instance.infoDialog_.textLabel.localizeText = "info_enter_official_website";
		StartGame.Instance.infoDialog_.Show();
	}
}
