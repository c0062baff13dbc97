/*
 * Builds the date items in the date scroll and keeps them in UIManager's dateItemList_. Awake and
 * OnDestroy add and remove two help-guide objects and refresh the help panel. OnDestroy also
 * empties dateItemList_. InitUI_Date creates one item per DateConfig entry under the given grid
 * and fills its labels from localization. It then adds a lock icon for each type-1 lock that
 * matches a relation shown for that date.
 */
using UnityEngine;
using System.Collections.Generic;
public class UI_DateScroll : MonoBehaviour 
{
    public GameObject finger_date_start_button;
    public GameObject finger_quick_finish_date;

    public GameObject help_show_level2_cam_pos;
    public Transform dateItemGrid;


	private void Awake()
    {
        LConsole.LogError("UI_DateScroll : Awake");

        RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

    void OnDestroy()
    {
        UIManager.Instance.dateItemList_.Clear();
        UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    void RegisterHelpObject()
    {
        DynamicUIManager.Instance.AddHelpObject(finger_date_start_button);
        DynamicUIManager.Instance.AddHelpObject(finger_quick_finish_date);
    }

    void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_date_start_button);
        DynamicUIManager.Instance.RemoveHelpObject(finger_quick_finish_date);
    }

    /// <summary>
    /// Each new item is parented to dateItemGrid, named after its config key and appended to
    /// dateItemList_; nothing here clears that list first.
    /// </summary>
    public static void InitUI_Date( Transform dateItemGrid )
    {

        List<LockConfig> lockList = LockConfig.GetByType(1);

        GameObject datePrefab = Resources.Load("DynamicUIWidget/Date/DateItem", typeof(GameObject)) as GameObject;
        foreach (KeyValuePair<int, DateConfig> pair in DateConfig.dict_)
        {
            GameObject itemObj = GameObject.Instantiate(datePrefab) as GameObject;
            itemObj.transform.parent = dateItemGrid;
            itemObj.transform.localScale = Vector3.one;

            UI_DateItem dateItem = itemObj.GetComponent<UI_DateItem>();

            DateConfig config = pair.Value;

            dateItem.Progress = 0;
            dateItem.button.dateId_ = config.id_;
            dateItem.DateId = config.id_;
            dateItem.titleLabel.text = Localization.instance.Get(config.title_);
            dateItem.descLabel.text = Localization.instance.Get(config.desc_);
            dateItem.targetLabel.text = Localization.instance.Get(config.target_);
            dateItem.iconSprite.spriteName = config.icon_;
            
            itemObj.name = pair.Key.ToString();
            UIManager.Instance.dateItemList_.Add(dateItem);
            dateItem.VerifyUI();


            // The relations shown are this date's ids without the first, plus the first id of the
            // next date. Example: if date 3 has [10, 11, 12] and date 4 has [13, 14], icons are
            // sought for 11, 12 and 13.
            List<int> thisRelationList = RelationConfig.GetIdListByRelationValue( dateItem.DateId );
            List<int> nextRelationList = RelationConfig.GetIdListByRelationValue(dateItem.DateId + 1);
            List<int> showRelationList = new List<int>();
            if (thisRelationList.Count > 0)
            {
                thisRelationList.RemoveAt(0);
            }

            showRelationList.AddRange(thisRelationList);

            if (nextRelationList.Count > 0)
            {
                showRelationList.Add(nextRelationList[0]);
            }

            // Counts icons across all relations of this date so they fill consecutive slots in
            // videoIconGrid_.
            int startIndex = 0;


            LConsole.Log(" -------------- 快速完成 - 关系 relation : " + dateItem.DateId);
            GameObject lockPrefab = Resources.Load("DynamicUIWidget/Lock/LockUIItem", typeof(GameObject)) as GameObject;
            for (int relationIndex = 0; relationIndex < showRelationList.Count; relationIndex++)
            {
                RelationConfig config_relation = RelationConfig.dict_[showRelationList[relationIndex]];
                // Only locks with a heart_level condition and no first_time_recharge condition
                // count. Each one whose heart_level right value equals the relation id gets an
                // icon that cannot be clicked, with its av sprite shown.
                for(int lockIndex = 0; lockIndex < lockList.Count; lockIndex++)
                {
                    LockConfig _cf = lockList[lockIndex];
                    if (_cf.conditionDict_.ContainsKey("heart_level"))
                    {
                        if (_cf.conditionDict_.ContainsKey("first_time_recharge"))
                        {
                            continue;
                        }
                        if (config_relation.id_.Value == _cf.conditionDict_["heart_level"].rightValue_.Value)
                        {
                            LConsole.Log(" ------------------ 快速完成 lock : " + _cf.id_);
                            UI_LockUIItem item = UI_LockUtil.CreateLockUIItem(lockPrefab, _cf, dateItem.videoIconGrid_.transform, 1, startIndex, 10);
                            item.canClick_ = false;
                            item.avSprite_.gameObject.SetActive(true);
                            startIndex ++;
                        }
                    }
                }
            }

            // repositionNow asks each grid to lay out the children added above.
            dateItem.videoIconGrid_.repositionNow = true;

        }


        dateItemGrid.GetComponent<UIGrid>().repositionNow = true;
    }
}
