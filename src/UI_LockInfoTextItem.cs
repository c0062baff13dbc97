/*
 * One condition line of a lock; clicking it offers to complete that condition for diamonds.
 * OnButtonClick first handles the help guide step. For a lock that allows quick completion, whose
 * condition is not done and whose type is not 3, it writes the price into the shared info dialog
 * and sets OnOk. OnOk checks the diamond balance. If too low, it turns the open dialog into a
 * recharge prompt. Otherwise it pays through the goods purchase path or subtracts the default
 * quick-unlock price. UnLock then forces the condition complete and refreshes the lock item.
 */
using UnityEngine;

public class UI_LockInfoTextItem : MonoBehaviour 
{
    public UILabel descLabel;

    public LockConfig cf_;

    [HideInInspector]
    public GameObject lockUIItemObj;

    [HideInInspector]
    public string tagName_ = string.Empty;




    void OnButtonClick()
    {
        // Clicks are ignored while the help forbids quick unlock. During the quick-unlock finger
        // step, a click ends that step, lets the lock dialog and panel hide, and moves the help
        // on.
        if (HelpManager.Instance.help8_is_can_not_quick_unlock_)
        {
            return;
        }

        if (HelpManager.Instance.help8_is_show_finger_quick_unlock_)
        {

            HelpManager.Instance.help8_is_show_finger_quick_unlock_ = false;

            HelpUtil.SetActiveSafe(UIManager.Instance.HelpPanel.finger_quick_unlock, false);
            UIManager.Instance.lockDlg.canHide_ = true;
            UIManager.Instance.LockPanel.canHide_ = true;
            HelpManager.Instance.NextContent();
        }


        if (!cf_.canQuickComplete_) return;

        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.kai_suo);

        // tagName_ selects the condition this line shows; a condition that is already done needs
        // no purchase.
        if (cf_.conditionDict_[tagName_].ret_) return;

        if (cf_.lockType_ == 3) return;

        UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_remove_lock";
        string str = UIManager.Instance.infoDialogPanel.textLabel.text;


        // The shown price is the goods' price_ when the lock is sold as goods, or else the
        // player's default quick-unlock cost. OnOk compares the balance with RealPrice instead of
        // price_.
        int pirce = 0;
        if(GoodConfig.lockDict_.ContainsKey(cf_.id_))
        {
            GoodConfig goodConfig = GoodConfig.lockDict_[cf_.id_];
            pirce = goodConfig.price_.Value;
        }
        else
        {
            pirce = Player.Instance.quickRemoveLockDiamond_.Value;
        }



        str = str.Replace("#diamond#", pirce.ToString());
        UIManager.Instance.infoDialogPanel.textLabel.text = str;
        UIManager.Instance.infoDialogPanel.OnOkFunc = OnOk;
        UIManager.Instance.infoDialogPanel.Show();
    }

    bool GoToChargeOK()
    {
        UIManager.Instance.lockDlg.Hide();
        UIManager.Instance.LockPanel.Hide();
        UIManager.Instance.GoRecharegePanel();
        return true;
    }

    bool GoToChargeNo()
    {
        return true;
    }

    bool OnOk()
    {

        int pirce = 0;
        if (GoodConfig.lockDict_.ContainsKey(cf_.id_))
        {
            GoodConfig goodConfig = GoodConfig.lockDict_[cf_.id_];
            pirce = goodConfig.RealPrice;
        }
        else
        {
            pirce = Player.Instance.quickRemoveLockDiamond_.Value;
        }

        if (Player.Instance.diamondValue_.Value < pirce)
        {
            UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_remove_lock_not_enough_diamond";
            UIManager.Instance.infoDialogPanel.OnOkFunc = GoToChargeOK;
            UIManager.Instance.infoDialogPanel.OnNoFunc = GoToChargeNo;
            // Returning false keeps the dialog open, now showing the recharge prompt with new
            // callbacks.
            return false;
        }
        else
        {

            if(GoodConfig.lockDict_.ContainsKey(cf_.id_))
            {
                Pay_Good_Lock();
            }
            else
            {
                SubDiamondAndUnlock();
            }
            

            return true;
        }
    }


    void SubDiamondAndUnlock()
    {
        if (Player.Instance.diamondValue_.Value >= Player.Instance.quickRemoveLockDiamond_.Value)
        {
            Player.Instance.diamondValue_.Value -= Player.Instance.quickRemoveLockDiamond_.Value;
            UnLock();
        }
    }

    Goods GetLockGoods()
    {
        GoodConfig goodConfig = GoodConfig.lockDict_[cf_.id_];

        return new Goods{Id = goodConfig.id_, Type = Goods.GoodsType.forever};
    }


    void Pay_Good_Lock()
    {
        Goods goods  = GetLockGoods();
        StatisticEvent_PayGoods.Pay(goods, 1, Pay_Good_Lock_GoodCallBack);
    }

    /// <summary>
    /// When r is 1, SubDiamondAndUnlock subtracts the default quick-unlock price and unlocks only
    /// if the balance covers it. The balance is then set to money from the callback.
    /// </summary>
    void Pay_Good_Lock_GoodCallBack(int r, Goods goods, int money)
    {
        if(r == 1)
        {
            SubDiamondAndUnlock();

            Player.Instance.diamondValue_.Value = money;
        }
    }


    void UnLock()
    {
        if (cf_.conditionDict_.ContainsKey(tagName_))
        {
            cf_.conditionDict_[tagName_].ForceComplete();
        }

        // The lock is checked again after the condition is forced, then the linked UI item, if
        // any, re-reads its state and redraws.
        cf_.Verify();


        if (lockUIItemObj != null)
        {
            lockUIItemObj.GetComponent<UI_LockUIItem>().VerifyFromLogic();
            lockUIItemObj.GetComponent<UI_LockUIItem>().Refresh();
        }


    }



}
