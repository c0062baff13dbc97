/*
 * Fills an achievement grid with one item per AchievementConfig entry, built from a prefab loaded
 * from Resources, and links each config to its item object.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_AchievementScroll : MonoBehaviour {

    public static void InitUI_Achievement(Transform itemGrid)
    {
        GameObject prefabObj = Resources.Load("DynamicUIWidget/AchievementUIItem", typeof(GameObject)) as GameObject;

        foreach (KeyValuePair<int, AchievementConfig> kv in AchievementConfig.dict_)
        {
            GameObject itemObj = (GameObject)Instantiate(prefabObj);
            itemObj.transform.parent = itemGrid;
            itemObj.transform.localScale = Vector3.one;

            UI_AchievementUIItem item = itemObj.GetComponent<UI_AchievementUIItem>();

            AchievementConfig cf = kv.Value;
            item.cf_ = cf;

            cf.itemObject_ = itemObj;

            // An empty icon leaves the prefab's own sprite in place.
            if (cf.icon_ != string.Empty)
            {
                item.iconSprite.spriteName = cf.icon_;
            }
            item.titleLabel.localizeText = cf.title_;
            item.awardLabel.localizeText = cf.award_;
            item.Verify();

            // Items are named by config key, and the grid is repositioned once after all of them
            // are added.
            itemObj.name = kv.Key.ToString();
        }

        itemGrid.GetComponent<UIGrid>().repositionNow = true;
    }
}
