/*
 * Lock panel that hosts the roll tab of video, picture and action locks. Show opens the roll tab,
 * optionally at a page. If AchievementManager reports a new lock it plays the unlock sound, and it
 * always refreshes the lock UI. Hide does nothing while canHide_ is false. Otherwise it hides the
 * roll tab, starts help event 3 if queued, and unloads both prefabs. During help step 9, Update
 * pins the roll tab camera to a marker.
 */
using UnityEngine;

public class UI_LockPanel : UI_PanelBase
{

    public UILabel titleLabel;

    public GameObject lockUIItemPrefab;

    public GameObject lockInfoTextItemPrefab;

    public GameObject finger_lock_close_button;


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
        DynamicUIManager.Instance.AddHelpObject(finger_lock_close_button);
    }

    void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_lock_close_button);
    }


    public GameObject help9_fix_view_on_video_14_;


    /// <summary>
    /// Sets the title for the tab type the roll tab stopped on; any other value leaves the title
    /// unchanged.
    /// </summary>
    void OnRollTabRollFinish(int itemType)
    {
        if (itemType == (int)LOCK_Panel_Type.TYPE_CATEGORIE)
        {
            titleLabel.localizeText = "lock_video_title";
        }
        else if (itemType == (int)LOCK_Panel_Type.TYPE_PIC)
        {
            titleLabel.localizeText = "lock_image_title";
        }
        else if (itemType == (int)LOCK_Panel_Type.TYPE_TALK)
        {
            titleLabel.localizeText = "lock_action_title";
        }
    }

    public void Show(int page)
    {

        base.Show();
        UIManager.Instance.lockRollTab_.gameObject.SetActive(true);
        UIManager.Instance.lockRollTab_.SetPage(page);
        if (AchievementManager.Instance.hasNewLock_)
        {
            // The flag is cleared first, so the sound plays once per new lock even if Show runs
            // again.
            AchievementManager.Instance.hasNewLock_ = false;
            UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.jie_suo);
        }

        AchievementManager.Instance.RefreshUI_Lock();
    }


    public override void Show()
    {
        base.Show();

        UIManager.Instance.lockRollTab_.gameObject.SetActive(true);

        AchievementManager.Instance.RefreshUI_Lock();
    }

    public override void Hide()
    {
        LConsole.Log(" ------------------------- lock panel canHide_ : " + canHide_);
        if (!canHide_) return;

        base.Hide();

        UIManager.Instance.lockRollTab_.gameObject.SetActive(false);
        if (HelpManager.Instance.nextIsEvent_3_)
        {
            HelpManager.Instance.nextIsEvent_3_ = false;
            HelpManager.Instance.ShowEvent_3();
        }

        DynamicUIManager.Instance.UnLoadPrefab("UI_LockPanel");
        DynamicUIManager.Instance.UnLoadPrefab("LockRollTab");
    }

    void Update()
    {
        if (HelpManager.Instance.help9_is_fix_view_on_video_14_)
        {
            UIManager.Instance.lockRollTab_.cam_1.transform.localPosition = help9_fix_view_on_video_14_.transform.localPosition;
        }
    }
}
