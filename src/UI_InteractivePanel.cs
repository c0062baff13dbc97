/*
 * Interactive panel whose Hide does nothing unless canHide_ is set. Otherwise it hides, hides the
 * feed-button finger during that help step, and unloads its prefab.
 */
using UnityEngine;

public class UI_InteractivePanel : UI_PanelBase {

		public override void Hide ()
		{
                if (!canHide_) {
                        return;
                }

				base.Hide ();

				if (HelpManager.Instance.is_finger_feed_button_) {
						HelpUtil.SetActiveSafe (UIManager.Instance.HelpPanel.finger_feed_button, false);
				}

				DynamicUIManager.Instance.UnLoadPrefab ("UI_InteractivePanel");
		}
}
