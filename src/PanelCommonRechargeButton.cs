/*
 * Handles a click: during the tutorial it only logs; otherwise, if the target panel is set and
 * enabled, it hides it, hides the date panel when active, then opens recharge.
 */
using UnityEngine;

public class PanelCommonRechargeButton : MonoBehaviour 
{
    public UI_PanelBase toClosePanel_;

    void OnClick()
	{
		if (!HelpManager.Instance.HasFinishEvent)
		{
			LConsole.Log("新手引导中，不应该从这里打开充值界面");
			return;
		}
		
        //去其它面板
        if (toClosePanel_ != null && toClosePanel_.enabled)
        {
            //下了它
            toClosePanel_.Hide();

            //上个场景 很可怕。为了换装点充值
            if (UIManager.Instance.DatePanel.gameObject.activeSelf)
            {
                UIManager.Instance.DatePanel.Hide();
            }
            UIManager.Instance.GoRecharegePanel();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
