/*
 * Feedback button: on click it logs, records a statistic, hides the function panel and opens
 * ADUtils feedback.
 */
using UnityEngine;
using Mars;
using LuaInterface;

/// <summary>
/// Function panel上反馈按钮事件
/// </summary>
public class UI_Function_Feedback : MonoBehaviour {

	private void OnClick()
	{
		LConsole.Log ("反馈按钮");
        StatisticalUtils.OnEvent("function", "function_feedback");
		UIManager.Instance.FunctionPanel.Hide ();
        ADUtils.Feedback();
	}

}
