/*
 * Shop item entry whose click runs tutorial gates first and then checks the gold and diamond
 * balances before buying. While a help step is active, only the item that step points at passes;
 * matching it hides that step's finger and advances the help content. Items listed in
 * GoodConfig.itemDict_ are bought through StatisticEvent_PayGoods, and Pay_Good_Item_GoodCallBack
 * applies the item and the returned diamond balance on success. Other items go straight to
 * Player.UseItem. A shortfall opens the shared info dialog, whose OK callbacks lead to the gold
 * page or the recharge panel.
 */
using UnityEngine;

public class UI_GameItem : MonoBehaviour {

        public UISprite iconSprite;
        public UILabel titleLabel;
        public UILabel descLabel;
        public UILabel goldLabel;
        public UILabel diamondLabel;
        public UILabel buttonLabel;

        public GameObject discountObj;
        public UILabel discountLabel;

        public GameObject goldObj;
        public GameObject diamondObj;

        /// <summary>
        /// Item ids that the gift, feed, small action and small gold help steps require; while such
        /// a step is active, clicks on other ids return early.
        /// </summary>
        public const int __gift_id_1__ = 22;
        public const int __feed_id_1__ = 1;

        public const int __action_little_id__ = 30;
        public const int __gold_little_id__ = 33;

        /// <summary>
        /// Key into ItemConfig.dict_ and GoodConfig.itemDict_; it must hold an id present in
        /// ItemConfig.dict_ before OnClick or Pay_Good_Item runs.
        /// </summary>
        private int itemId_;

        public int ItemId {
                get {
                        return itemId_;
                }
                set {
                        itemId_ = value;
                }
        }

        public void OnClick ()
        {
                ItemConfig ic = ItemConfig.dict_ [itemId_];
                LConsole.Log ("HelpManager.Instance.curEventStateOne_ : " + HelpManager.Instance.curEventStateOne_);
                LConsole.Log ("HelpConfig_enum.EventStateOne_Event44_LittleGold: " + HelpConfig_enum.EventStateOne_Event44_LittleGold);
                // Small-gold help step: any other id returns early. The matching id hides its
                // finger, advances the help content and then falls through to the normal price
                // checks.
                if (HelpManager.Instance.curEventStateOne_ == HelpConfig_enum.EventStateOne_Event44_LittleGold) {
                        LConsole.Log ("itemId_ : "+itemId_ + ";  __gold_little_id__ : "+__gold_little_id__);
                        if (itemId_ != __gold_little_id__) {
                                LConsole.Log ("点击的id ： " + itemId_ + "不等于 金币（小）__gold_little_id__ : " + __gold_little_id__);
                                return;
                        } else {
                                HelpUtil.SetActiveSafe (UIManager.Instance.HelpPanel.finger_gold_little_button, false);
                                HelpManager.Instance.NextContent ();
                        }
                }
                // Small-action help step, handled the same way as the gold step above.
                if (HelpManager.Instance.curEventStateOne_ == HelpConfig_enum.EventStateOne_Event45_LittleActionValue) {
                        if (itemId_ != __action_little_id__) {
                                LConsole.Log ("点击的id ： " + itemId_ + "不等于 行动值（小）__action_little_id__ : " + __action_little_id__);
                                return;
                        } else {
                                HelpUtil.SetActiveSafe (UIManager.Instance.HelpPanel.finger_action_value_little_button, false);
                                HelpManager.Instance.NextContent ();
                        }
                }
                
		// The gift gate advances without clearing its flag, whereas the feed gate below clears
		// is_finger_feed_1 and hides its finger.
		if (HelpManager.Instance.is_finger_gift_1_) {
			if (itemId_ != __gift_id_1__) {
				LConsole.Log ("__gift_id_1__不符合");
				return;
			} else {
				HelpManager.Instance.NextContent ();
			}
		}

		if (HelpManager.Instance.is_finger_feed_1) {
			if (itemId_ != __feed_id_1__) {
				LConsole.Log ("__feed_id_1__不符合");
				return;
			} else {
				HelpManager.Instance.is_finger_feed_1 = false;
				HelpUtil.SetActiveSafe (UIManager.Instance.HelpPanel.finger_feed_1, false);
				HelpManager.Instance.NextContent ();
			}
		}


                // The gold cost always comes from ItemConfig. On a shortfall, OK goes to OnOk (the
                // gold page) and No does nothing.
                if (Player.Instance.goldValue_.Value < ic.gold_.Value) {
                        UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_not_enough_gold";
                        UIManager.Instance.infoDialogPanel.OnOkFunc = OnOk;
                        UIManager.Instance.infoDialogPanel.OnNoFunc = OnNo;
                        UIManager.Instance.infoDialogPanel.Show ();
                        return;
                }


                int diamond = 0;
                int price = 0;

                // Goods use GoodConfig.RealPrice as the diamond requirement; other items use
                // ItemConfig.diamond_. For example, an item with diamond_ 20 and no goods entry
                // needs at least 20 diamonds.
                if (GoodConfig.itemDict_.ContainsKey (itemId_)) {
                        GoodConfig gc = GoodConfig.itemDict_ [itemId_];
                        diamond = gc.price_.Value;
                        price = gc.RealPrice;
                } else {
                        diamond = ic.diamond_;
                        price = ic.diamond_;
                }

                if (Player.Instance.diamondValue_.Value < price) {
                        UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_remove_lock_not_enough_diamond";
                        // Only OnOkFunc is set here, so the dialog's No handler keeps whatever
                        // value it already held.
                        UIManager.Instance.infoDialogPanel.OnOkFunc = OnOk_ToRecharge;
                        UIManager.Instance.infoDialogPanel.Show ();
                        return;
                }

                

                // For goods, the item is used only in the payment callback after success;
                // non-goods are used right away.
                if (GoodConfig.itemDict_.ContainsKey (itemId_)) {
                        LConsole.Log ("调用道具接口 GameItem : " + itemId_);
                        Pay_Good_Item ();
                } else {
                        Player.Instance.UseItem (itemId_);
                }
        }
	

        /// <summary>
        /// Refuses the purchase when the item is of ForceQuit type, awards action, and the action
        /// value is exactly 600, showing an info dialog with both callbacks cleared. Otherwise it
        /// starts a payment for one unit of the goods as an immediate type.
        /// </summary>
        void Pay_Good_Item ()
        {

                Debug.Log ("支付道具 : " + itemId_);
                ItemConfig itemConfig = ItemConfig.dict_ [itemId_];
                if (itemConfig.itemType_ == (int)ItemTempItemonetype.ForceQuit && Player.Instance.actionValue_.Value == 600 && itemConfig.awardAction_ > 0) {
                        LConsole.Log ("行动值已满，不需要再补充了。物品id : " + itemConfig.id_);
                        UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_action_is_max_value";
                        UIManager.Instance.infoDialogPanel.OnNoFunc = null;
                        UIManager.Instance.infoDialogPanel.OnOkFunc = null;
                        UIManager.Instance.infoDialogPanel.Show ();
                        return;
                }

                GoodConfig goodConfig = GoodConfig.itemDict_ [itemId_];
                StatisticEvent_PayGoods.Pay (new Goods () {
                        Id = goodConfig.id_,
                        Type = Goods.GoodsType.immediate
                }, 1, Pay_Good_Item_GoodCallBack);
        }

        /// <summary>
        /// r equal to ErrorCode.Right means success: the item is used and the diamond balance is
        /// overwritten with the money value that the payment returns. On failure the code only logs
        /// a warning.
        /// </summary>
        void Pay_Good_Item_GoodCallBack (int r, Goods goods, int money)
        {
                if (r == (int)Mars.ErrorCode.Right) {
                        LConsole.Log ("购买道具成功 GameItem ： " + itemId_ + ";   goodId : " + goods.Id);
                        Player.Instance.UseItem (itemId_);
                        Player.Instance.diamondValue_.Value = money;
                } else {
                        LConsole.LogWarning ("购买game item失败 ：" + goods.Id + ";  r = " + r);
                }
        }

        private bool OnOk_ToRecharge ()
        {
                // Hides the interactive roll panel before switching to the recharge panel.
                UIManager.Instance.RollPanel_Interactive.Hide ();
                UIManager.Instance.GoRecharegePanel ();
                return true;
        }


        private bool OnOk ()
        {      
                // Flags the gold shortage on UIManager and switches the interactive roll tab to
                // page 5.
                UIManager.Instance.IsGoldNotEnough_ = true;
                UIManager.Instance.rollTab_interactive_.SetPage (5);
                return true;
        }

        /// <summary>
        /// No-op handler for the No button of the not-enough-gold dialog.
        /// </summary>
        private bool OnNo ()
        {
                return true;
        }
}
