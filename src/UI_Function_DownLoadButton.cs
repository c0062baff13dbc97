/*
 * Download button on the function panel: on click it logs, records a statistic, hides the function
 * panel and shows the download panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;

/// <summary>
/// Function panel上下载按钮事件
/// </summary>
public class UI_Function_DownLoadButton : MonoBehaviour {

	private void OnClick()
	{
        LConsole.Log("下载界面按钮 ： 点击");
        StatisticalUtils.OnEvent("function", "function_update");
		UIManager.Instance.FunctionPanel.Hide ();
        UIManager.Instance.downLoadPanel_.Show();
	}

}
