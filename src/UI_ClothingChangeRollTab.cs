/*
 * Fills the clothing roll tab for the current girl. For each clothing id listed under her index,
 * it creates an item, sets its texts, price, discount badge and icon, adds it to the panel's list,
 * and subscribes it to that clothing's bought flag. Afterwards the grid is repositioned and the
 * tab refreshes its item count and camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ClothingChangeRollTab : MonoBehaviour
{
	public static void InitUI_ClothingChange(GameObject itemPrefab, UI_ClothingChangePanel clothingPanel)
	{
		int girlIndex = Player.Instance.clothingConfig_.enum_girl_index_.Value;

		List<int> idList = ClothingChangeConfig.girlClothingDict_[girlIndex];

		for (int i = 0; i < idList.Count; ++i)
		{
			GameObject go = (GameObject)GameObject.Instantiate(itemPrefab);

			// 拿到item 数值
			ClothingChangeConfig cf = ClothingChangeConfig.dict_[idList[i]];

			go.transform.parent = UIManager.Instance.clothingChangeRollTab_.tabGrid.transform;
			go.transform.localScale = Vector3.one;
			go.name = i.ToString();

			UI_ClothingUIItem uci = go.GetComponent<UI_ClothingUIItem>();
			clothingPanel.clothingList_.Add(uci);

			uci.nameLabel.localizeText = cf.name_.Value;
			uci.descLabel.localizeText = cf.desc_.Value;

			uci.buyCostLabel.localizeText = cf.buyDesc_.Value;
			// The localized buy text is read back from the label so that its "#diamond#"
			// placeholder can be filled with the price below.
			string buyStr = uci.buyCostLabel.text;

			// 拿到物品价钱
			int realPrice = 0;

			// Clothing sold as a paid good takes its price and discount from GoodConfig; any other
			// clothing uses the diamond cost from its own config and shows no badge. A discount of
			// 0.25 shows as "25".
			if (GoodConfig.clothingDict_.ContainsKey(cf.id_.Value))
			{
				GoodConfig goodCf = GoodConfig.clothingDict_[cf.id_.Value];
				realPrice = goodCf.price_.Value;
				if (Mathf.Approximately(goodCf.oneMinusDiscount_, 0))
				{
					uci.discountObj.SetActive(false);
				}
				else
				{
					uci.discountObj.SetActive(true);
					uci.discountLabel.text = Mathf.FloorToInt(goodCf.oneMinusDiscount_ * 100).ToString();
				}
			}
			else
			{
				realPrice = cf.costDiamond_.Value;
				uci.discountObj.SetActive(false);
			}

			buyStr = buyStr.Replace("#diamond#", realPrice.ToString());

			uci.buyCostLabel.text = buyStr;

			Texture2D tex = Resources.Load("ClothingIcon/" + cf.icon_.Value, typeof(Texture2D)) as Texture2D;
			if (tex == null)
			{
				Debug.LogWarning("clothing icon is null : " + cf.icon_.Value);
			}
			uci.iconTexture.material.mainTexture = tex;
			uci.iconTexture.MakePixelPerfect();

			uci.cf_ = cf;

			// 绑定换装是否买过值改变消息
			Player.Instance.clothingBuyMap_[cf.id_.Value].OnValueChange += uci.On_BuyValue_Change;

		}

		// 重新排列排序
		UIManager.Instance.clothingChangeRollTab_.tabGrid.repositionNow = true;
		UIManager.Instance.clothingChangeRollTab_.RefreshItemNum();
		// 放置摄像机
		UIManager.Instance.clothingChangeRollTab_.PlaceCamera_();
	}
}
