/*
 * On click, records a statistics event and opens the start screen's load-save panel.
 */
using UnityEngine;

public class UI_LoadSaveButton : MonoBehaviour
{
    private void OnClick()
    {
        LConsole.Log("点击加载存档按钮");
		StatisticalUtils.OnEvent("recovery_archive");

		StartGame.Instance.loadSavePanel.Show();
    }
}
