/*
 * On click, logs a statistic. If the first-dating-start help event is unfinished, it plays help
 * event 10 instead of leaving; otherwise it saves and loads the StartGame scene.
 */
using UnityEngine;
using Mars;
using LuaInterface;


/// <summary>
/// Function panel返回按钮事件.
/// </summary>
public class UI_FunctionPanel_HomeButton : MonoBehaviour {

	private void OnClick()
	{
        StatisticalUtils.OnEvent("function", "function_return_to_start");

		if (!HelpManager.Instance.IsEventFinish (HelpConfig_enum.GameEvent10_First_Dating_start)) {
			HelpManager.Instance.ShowEvent_10 ();
		} else {
			JumpToHome ();
		}
	}

	public static void JumpToHome()
	{
		SaveManager.Instance.Save ();
		Player.Instance.JumpToScene ("StartGame");
	}

}
