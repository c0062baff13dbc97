/*
 * Records an "interactive" statistics event, then shows the interactive panel.
 */
using UnityEngine;

public class UI_Button_Interactive : MonoBehaviour
{
    private void OnClick()
    {
        StatisticalUtils.OnEvent("interactive");
        UIManager.Instance.InteractivePanel.Show();
    }
}
