/*
 * On click, logs a settings statistic event, then hides the function panel and shows the volume
 * panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;


/// <summary>
/// Ui_设置界面按钮事件.
/// 调节音量按钮
/// </summary>
public class UI_AudioVolume_Button : MonoBehaviour {

	private void OnClick()
	{
        StatisticalUtils.OnEvent("function", "function_settings");

		UIManager.Instance.FunctionPanel.Hide ();
		UIManager.Instance.volumePanel.Show ();
	}

}
