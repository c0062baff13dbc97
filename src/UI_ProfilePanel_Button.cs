/*
 * Profile button on the function panel: on click it records a statistic, hides the function panel
 * and shows the profile panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;


/// <summary>
/// Function panel上profile按钮事件.
/// </summary>
public class UI_ProfilePanel_Button : MonoBehaviour {

	private void OnClick()
	{
        StatisticalUtils.OnEvent("function", "function_profile");

		UIManager.Instance.FunctionPanel.Hide ();
		UIManager.Instance.ProfilePanel.Show ();
	}

}
