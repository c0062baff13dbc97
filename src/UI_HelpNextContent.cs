/*
 * Shared click handler for tutorial finger objects. It hides itself, picks an action by its
 * GameObject name to open the panel the step points at, and then advances the help content.
 */
using UnityEngine;

public class UI_HelpNextContent : MonoBehaviour {

        private void OnClick ()
        {
                // Deactivated first, so the finger disappears whichever branch runs.
                gameObject.SetActive (false);
                // The name checks are separate ifs, and each match runs. Two checks use Contains,
                // so names with suffixes also match, e.g. finger_date_button(Clone).
                if (gameObject.name.Contains ("finger_date_button")) {
                        UIManager.Instance.DatePanel.Show ();
                }
                if (gameObject.name.Contains ("finger_date_start_button")) {
                        // Opens the lucky wheel in help mode for date id 1 with rolling turned
                        // off, and allows the date panel to hide.
                        UIManager.Instance.DatePanel.canHide_ = true;
                        LConsole.LogWarning ("   ---   开始幸运轮");
                        UIManager.Instance.LuckyPanel.isInHelpState_ = true;
                        UIManager.Instance.LuckyPanel.dateId_ = 1;
                        UIManager.Instance.LuckyPanel.canRollLucky_ = false;
                        UIManager.Instance.LuckyPanel.Show ();
                }
                if (gameObject.name == "finger_lock") {
                        UIManager.Instance.LockPanel.Show (0);
                }
                if (gameObject.name == "finger_gift_button") {
                        UIManager.Instance.RollPanel_Interactive.OpenGift ();
                }
                if (gameObject.name == "finger_small_game_button") {
                        UIManager.Instance.SmallGamePanel.Show ();
                }
                if (gameObject.name == "finger_head") {
                        UIManager.Instance.HelpPanel.clickMask.SetActive (true);
                        // For finger_head, the player state panel opens only below, after the help
                        // content has advanced.
                        HelpManager.Instance.ignore_first_event_ = true;
                }
                if (gameObject.name == "finger_interactive_button") {
                        UIManager.Instance.PlayerStatePanel.Show ();
                }
                // This branch calls NextContent itself, so together with the unconditional call
                // below the help advances twice.
                if (gameObject.name == "finger_quick_finish_date") {
                        UIManager.Instance.dateItemList_ [2].ShowWillQuickFinishDlg ();
                        HelpManager.Instance.is_back_to_date_panel_ = false;
                        HelpManager.Instance.NextContent ();
                }
                if (gameObject.name == "finger_ranking_button") {
                        UIManager.Instance.FunctionPanel.Hide ();
                        UIManager.Instance.rankingPanel_.Show ();
                }
                
                // Runs for every finger name, including names that match no branch above.
                HelpManager.Instance.NextContent ();
                if (gameObject.name == "finger_head") {
                        UIManager.Instance.PlayerStatePanel.Show ();
                }
        }
}
