/*
 * Ranking button: on click it records a statistic, hides the function panel and shows the ranking
 * panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;

/// <summary>
/// Function panel上排行榜
/// </summary>
public class UI_Function_RankPanelButton : MonoBehaviour {

	private void OnClick()
	{
        StatisticalUtils.OnEvent("function", "function_ranking");
		UIManager.Instance.FunctionPanel.Hide ();
		UIManager.Instance.rankingPanel_.Show ();
	}

}
