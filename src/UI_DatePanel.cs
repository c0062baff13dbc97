/*
 * Shows the date scroll view and links it to the help guide. Awake and OnDestroy add and remove
 * the close-button help object with DynamicUIManager, then refresh the help panel's outer objects.
 * While the help's timed-close flag is set, Update pins the scroll camera. After five seconds it
 * re-enables scrolling and item clicks, hides the panel and moves the help on. Hide unloads the
 * panel and scroll prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DatePanel : UI_PanelBase 
{
    public GameObject scrollPanel;
    public Transform dateItemGrid;

    public GameObject finger_date_panel_close_button;


	private void Awake()
    {
        RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

    void OnDestroy()
    {
        UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    void RegisterHelpObject()
    {
        DynamicUIManager.Instance.AddHelpObject(finger_date_panel_close_button);
    }

    void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_date_panel_close_button);
    }




    void Update()
    {
        if (HelpManager.Instance.is_time_delay_and_close_date_)
        {
            scrollPanel.GetComponent<UI_Scroll>().cam_1.transform.localPosition = UIManager.Instance.DatePanel.help_show_level2_cam_pos_.transform.localPosition;
            help_DelayElapsed_ += Time.deltaTime;
            if (help_DelayElapsed_ > help_AutoCloseDelayTime_)
            {
                // canHide_ has to be true before Hide, which returns at once while it is false.
                canHide_ = true;

                HelpManager.Instance.is_time_delay_and_close_date_ = false;
                scrollPanel.GetComponent<UI_Scroll>().IsEnableUpdate = true;
                UI_DateItem_Button.canClick_ = true;
                canHide_ = true;
                Hide();
                HelpManager.Instance.NextContent();
            }
        }

        // While the help flow returns to this panel, the scroll camera is held at the help marker
        // every frame.
        if (HelpManager.Instance.is_back_to_date_panel_)
        {
            Vector3 pos = UIManager.Instance.DatePanel.help_show_level2_cam_pos_.transform.localPosition;
            Vector3 camPos = scrollPanel.GetComponent<UI_Scroll>().cam_1.transform.localPosition;
            if (camPos != pos)
            {
                scrollPanel.GetComponent<UI_Scroll>().cam_1.transform.localPosition = pos;
            }
        }
    }


    const float help_AutoCloseDelayTime_ = 5f;
    float help_DelayElapsed_ = 0f;

    public GameObject help_show_level2_cam_pos_;


    #region Hide & Show

    public override void Show(bool fade)
    {
        if (gameObject.activeSelf) return;
        base.Show(fade);

        scrollPanel.SetActive(true);
        // The early returns in Show and Hide make calls alternate, so this 11-unit z shift and the
        // one in Hide cancel out.
        scrollPanel.transform.localPosition -= new Vector3(0f, 0f, 11f);
        FadeIn(scrollPanel);
        // Restarts the auto-close timer so each showing gets the full five seconds.
        help_DelayElapsed_ = 0f;

        List<UI_DateItem> tmpList = UIManager.Instance.dateItemList_;
        for(int i = 0; i < tmpList.Count; i++)
        {
            tmpList[i].VerifyUI();
        }
    }

    public override void Hide()
    {
        if (!canHide_) return;

        if (!gameObject.activeSelf)
            return;

        base.Hide();

        scrollPanel.SetActive(false);
        scrollPanel.transform.localPosition += new Vector3(0f, 0f, 11f);
        DynamicUIManager.Instance.UnLoadPrefab("UI_DatePanel");
        DynamicUIManager.Instance.UnLoadPrefab("UI_Scroll_Date");
    }
    #endregion


}
