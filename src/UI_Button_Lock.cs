/*
 * Chooses which lock panel tab to open on click, and each frame shows the new-lock badge with its
 * count, hiding it at zero or below.
 */
using UnityEngine;

public class UI_Button_Lock : MonoBehaviour
{
    private void OnClick()
    {
        StateEffect_Flash effect = UIManager.Instance.lockButtonEffect;

        // The tutorial case needs all of these: the TYPE_CATEGORIE lock entry at view index 8 is
        // not finished, heart level is 2 with at least 6 heart points or the level is 3 or more,
        // the prefs key is still 0, and the player has at least 100 diamonds.
        bool need_heartMoney = false;
        int magazine_index_id = LockConfig.GetByTypeAndViewIndex((int)HelpConfig.Help_LockType.TYPE_CATEGORIE, 8).id_;
        if (!AchievementManager.Instance.lock_FinishDict_[magazine_index_id].Value)
        {
            if ((Player.Instance.heartLevel_.Value == 2 && Player.Instance.heartValueEachLevel_.Value >= 6) || Player.Instance.heartLevel_.Value >= 3)
            {
                if (SecurityPrefs.GetInt("HelpState_Level2_OpenLockPanel", 0) == 0 && Player.Instance.diamondValue_.Value >= 100)
                {
                    need_heartMoney = true;
                }
            }
        }

        if (need_heartMoney)
        {
            UIManager.Instance.LockPanel.Show((int)LOCK_Panel_Type.TYPE_CATEGORIE);
            // Setting the key to 1 means the tutorial branch can run only once.
            SecurityPrefs.SetInt("HelpState_Level2_OpenLockPanel", 1);
            HelpManager.Instance.ShowEvent_8();
        }
        else if (effect.GetTypeCount((int)LOCK_Panel_Type.TYPE_CATEGORIE + 1) > 0)
        {
            UIManager.Instance.LockPanel.Show((int)LOCK_Panel_Type.TYPE_CATEGORIE);
        }
        else if (effect.GetTypeCount((int)LOCK_Panel_Type.TYPE_PIC + 1) > 0)
        {
            UIManager.Instance.LockPanel.Show((int)LOCK_Panel_Type.TYPE_PIC);
        }
        else if (effect.GetTypeCount((int)LOCK_Panel_Type.TYPE_TALK + 1) > 0)
        {
            UIManager.Instance.LockPanel.Show((int)LOCK_Panel_Type.TYPE_TALK);
        }
        else
        {
            // No tab has new entries, so the panel opens on its default tab.
            UIManager.Instance.LockPanel.Show();
        }
    }

    private void Update()
    {
        int uniqueNumber = UIManager.Instance.lockButtonEffect.UniqueNumber;
        if (uniqueNumber <= 0)
        {
            UIManager.Instance.newLockNumberObj.SetActive(false);
        }
        else
        {
            UIManager.Instance.newLockNumberObj.SetActive(true);
            UIManager.Instance.newLockNumberLabel.text = uniqueNumber.ToString();
        }
    }
}
