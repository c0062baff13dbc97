/*
 * Builds the item lists of the interactive roll tab and registers its four tutorial pointers while
 * the tab exists. InitUI_InteractiveRoll fills six pages. For page index i, it uses the first
 * child of the grid's i-th sorted child and adds one game item for each ItemConfig of type i+1.
 * Each item gets its currency icon, prices, button caption, and a colour-tagged description.
 * Descriptions are localized templates whose #placeholders# are replaced with absolute award
 * values and the current price. That price comes from GoodConfig, with a discount badge, when a
 * good exists for the item, or otherwise from the item's diamond cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_InteractiveRollTab : MonoBehaviour
{
    /// <summary>
    /// Bracketed colour tags that switch the label colour: the normal colour is used for prose, the
    /// number colour for substituted values.
    /// </summary>
    public const string ItemTextColor_Normal_ = "[675410]";
	public const string ItemTextColor_Number_ = "[27621C]";

	public GameObject finger_feed_1;
	public GameObject finger_gift_1;
	
	public GameObject finger_gold_little_button;
	public GameObject finger_action_value_little_button;

	private void Awake()
	{
		RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	private void OnDestroy()
	{
		UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_feed_1);
		DynamicUIManager.Instance.AddHelpObject(finger_gift_1);
		
		DynamicUIManager.Instance.AddHelpObject(finger_gold_little_button);
		DynamicUIManager.Instance.AddHelpObject(finger_action_value_little_button);
	}
	
	private void UnRegisterHelpObject()
	{
		DynamicUIManager.Instance.RemoveHelpObject(finger_feed_1);
		DynamicUIManager.Instance.RemoveHelpObject(finger_gift_1);
		
		DynamicUIManager.Instance.RemoveHelpObject(finger_gold_little_button);
		DynamicUIManager.Instance.RemoveHelpObject(finger_action_value_little_button);
	}
	
	
	public static void InitUI_InteractiveRoll()
	{
		// Needs at least six sorted tab children, each with a child; fewer throw on indexing.
		for (int i = 0; i < 6; i++)
		{
			Transform parent = UIManager.Instance.rollTab_interactive_.tabGrid.sortedChild_[i].GetChild(0);
			InitUI_InteractiveRoll_ById(i + 1, parent);
		}
	}

	private static void InitUI_InteractiveRoll_ById(int itemType, Transform gridTransform)
	{
		List<ItemConfig> itemList = ItemConfig.GetByType(itemType);
        GameObject gameItemPrefab = UIManager.Instance.RollPanel_Interactive.gameItemPrefab;
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemConfig config = itemList[i];
            GameObject go = GameObject.Instantiate(gameItemPrefab) as GameObject;
            go.transform.parent = gridTransform;
            go.name = i.ToString();
            go.transform.localScale = Vector3.one;
            UI_GameItem item = go.GetComponent<UI_GameItem>();
			// A nonzero gold cost shows the gold icon, otherwise the diamond icon; both price
			// labels are filled either way.
			if(config.gold_.Value != 0)
			{
				item.goldObj.SetActive(true);
				item.diamondObj.SetActive(false);
			}else
			{
				item.goldObj.SetActive(false);
				item.diamondObj.SetActive(true);
			}
			item.titleLabel.localizeText = config.name_;
			
			item.goldLabel.text = config.gold_.Value.ToString();
			item.diamondLabel.text = config.diamond_.ToString();
			item.iconSprite.spriteName = config.icon_;
			
			// Chooses the button caption by type; a type not listed keeps the prefab's caption.
			if(itemType == (int)ROLL_Type.TYPE_FEED)
			{
				item.buttonLabel.localizeText = "hd_button_food";
			}else if(itemType == (int)ROLL_Type.TYPE_REST)
			{
				item.buttonLabel.localizeText = "hd_button_rest";
			}else if(itemType == (int)ROLL_Type.TYPE_SPORT)
			{
				item.buttonLabel.localizeText = "hd_button_sport";
			}else if(itemType == (int)ROLL_Type.TYPE_DOCTOR)
			{
				item.buttonLabel.localizeText = "hd_button_doctor";
			}else if(itemType == (int)ROLL_Type.TYPE_STORE)
			{
				item.buttonLabel.localizeText = "hd_button_store";
			}else if(itemType == (int)ROLL_Type.TYPE_GIFT)
			{
				item.buttonLabel.localizeText = "hd_button_gift";
			}
			InitUI_GameItem_Text(item, config);
		
	        item.ItemId = config.id_;
        }
		// Asks the grid to lay out the newly added children.
		gridTransform.GetComponent<UIGrid>().repositionNow = true;
	}

    private static void InitUI_GameItem_Text(UI_GameItem item, ItemConfig config)
    {
        //商店里的文字，背包里面的显示不同
        string text = Localization.instance.Get(config.desc_);
        text = ItemTextColor_Normal_ + text;
        // "#heart#" and the "#heart1#"/"#heart2#" pair are exclusive: a template with "#heart#"
        // never has the pair replaced. E.g. awardHeart_ -5 becomes "[27621C]5[675410]", which
        // returns to the normal colour after the number.
        if (text.Contains("#heart#"))
        {
            text = text.Replace("#heart#", ItemTextColor_Number_ + Mathf.Abs(config.awardHeart_) + ItemTextColor_Normal_);
        }
        else if (text.Contains("#heart1#"))
        {
            text = text.Replace("#heart1#", ItemTextColor_Number_ + Mathf.Abs(config.awardHeart_) + ItemTextColor_Normal_);
            text = text.Replace("#heart2#", ItemTextColor_Number_ + Mathf.Abs(config.awardHeart2_) + ItemTextColor_Normal_);
        }
        text = text.Replace("#hunger#", ItemTextColor_Number_ + Mathf.Abs(config.awardHunger_) + ItemTextColor_Normal_);
        text = text.Replace("#health#", ItemTextColor_Number_ + Mathf.Abs(config.awardHealth_) + ItemTextColor_Normal_);
        text = text.Replace("#mood#", ItemTextColor_Number_ + Mathf.Abs(config.awardMood_) + ItemTextColor_Normal_);
        text = text.Replace("#action#", ItemTextColor_Number_ + Mathf.Abs(config.awardAction_) + ItemTextColor_Normal_);
        text = text.Replace("#gold#", ItemTextColor_Number_ + Mathf.Abs(config.awardGold_) + ItemTextColor_Normal_);

        int currentPrice = 0;
        if (GoodConfig.itemDict_.ContainsKey(config.id_))
        {
            GoodConfig goodConfig = GoodConfig.itemDict_[config.id_];
            currentPrice = goodConfig.price_.Value;
            // A value near 0 means no discount. Otherwise the badge shows floor(value × 100), e.g.
            // 0.25 shows "25".
            if (Mathf.Approximately(goodConfig.oneMinusDiscount_, 0))
            {
				item.discountObj.SetActive(false);

            }
            else
            {
				item.discountObj.SetActive(true);
				item.discountLabel.text = Mathf.FloorToInt(goodConfig.oneMinusDiscount_ * 100).ToString();
            }
        }
        else
        {
            // With no good entry, the price falls back to the item's diamond cost and no discount
            // is shown.
            currentPrice = config.diamond_;
			item.discountObj.SetActive(false);
        }
        text = text.Replace("#diamond#", ItemTextColor_Number_ + Mathf.Abs(currentPrice) + ItemTextColor_Normal_);

		// localizeText is cleared before text is assigned, so the label keeps the built string.
		item.descLabel.localizeText = string.Empty;
        item.descLabel.text = text;
    }
}
