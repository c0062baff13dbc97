/*
 * Lock details dialog that blocks the rest of the UI while shown and unblocks it on Hide. Awake
 * and OnDestroy add and remove the quick-unlock help object with DynamicUIManager, then refresh
 * the help panel's outer objects.
 */
using UnityEngine;

public class UI_LockDlg : UI_PanelBase
{
    public Transform descGrid;

    public GameObject lockInfoTextItemPrefab;

    public UILabel discountLabel;

    public GameObject finger_quick_unlock;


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
        DynamicUIManager.Instance.AddHelpObject(finger_quick_unlock);
    }

    void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_quick_unlock);
    }




    public override void Show()
    {
        UIManager.Instance.BlockUI = true;
        base.Show();
    }

    public override void Hide()
    {
        UIManager.Instance.BlockUI = false;
        base.Hide();
    }
}
