/*
 * Function panel that registers its ranking and order buttons as help objects with
 * DynamicUIManager for as long as it exists. After each register or unregister, the help panel
 * re-resolves its finger references. Showing keeps the panel off the panel stack. Hiding unloads
 * the panel's prefab, which leads to OnDestroy and the unregister step.
 */
using UnityEngine;

public class UI_FunctionPanel : UI_PanelBase {

    public GameObject finger_ranking_button;
    public GameObject finger_order_button;

    void Awake ()
    {
        RegisterHelpObject();
        // Runs after registration so the help panel's name lookups see the newly added buttons.
        UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    void OnDestroy ()
    {
        UnRegisterHelpObject();
        UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    private void RegisterHelpObject()
    {
        DynamicUIManager.Instance.AddHelpObject(finger_ranking_button);
        DynamicUIManager.Instance.AddHelpObject(finger_order_button);
    }

    private void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_ranking_button);
        DynamicUIManager.Instance.RemoveHelpObject(finger_order_button);
    }

    public override void Show()
    {
        // Set before base.Show so the base class reads it during that call.
        _willAddToPanelStack_ = false;
        base.Show();
    }

        public override void Hide ()
		{
				base.Hide ();
				DynamicUIManager.Instance.UnLoadPrefab ("UI_FunctionPanel");
		}
}
