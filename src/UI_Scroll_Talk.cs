/*
 * Builds the talk tab's entries at runtime. The static InitUI_TalkTab clones one prefab four times
 * under the scroll tab's grid root. Two helpers set each clone up as a girl-active or a man-active
 * talk type. Each entry takes its type name from the first config id listed for its type, and its
 * cost from the player's current action requirement. The grid is then told to reposition.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Scroll_Talk : MonoBehaviour
{
	public GameObject talkUIItemPrefab;
	
	public UI_TalkGirlActivePanel talkGirlActivePanel;
	public UI_TalkManActivePanel talkManActivePanel;
	
	public GameObject talkStandByObj;
	
	/// <summary>
	/// The order is fixed by this code: girl type 2, man type 1, girl type 1, girl type 3. order is
	/// pre-incremented, so the clones are named 1 to 4 in creation order. A type missing from
	/// typeDict_ throws here, before any later entry is made.
	/// </summary>
	public static void InitUI_TalkTab(GameObject talkPrefab)
	{
		GameObject talkGo = talkPrefab;
		Transform talkItemParent = UIManager.Instance.talkScrollTab.rootForBounds;
		
		// vars
		int typeId = 0;
		List<int> idList = null;
		int order = 0;
		
		UI_TalkUIItem tuiTemp = null;
		
		typeId = 2;
		idList = Talk_GirlActive_Config.typeDict_[typeId];
		tuiTemp = Init_TalkTab_GirlActive(talkGo, talkItemParent, typeId, idList, ++order);
		tuiTemp.bgSprite.spriteName = "game_talk08";
		
		typeId = 1;
		idList = Talk_ManActive_Config.typeDict_[typeId];
		tuiTemp = Init_TalkTab_ManActive(talkGo, talkItemParent, typeId, idList, ++order);
		tuiTemp.bgSprite.spriteName = "game_talk07";
		
		typeId = 1;
		idList = Talk_GirlActive_Config.typeDict_[typeId];
		tuiTemp = Init_TalkTab_GirlActive(talkGo, talkItemParent, typeId, idList, ++order);
		tuiTemp.bgSprite.spriteName = "game_talk06";

		typeId = 3;
		idList = Talk_GirlActive_Config.typeDict_[typeId];
		tuiTemp = Init_TalkTab_GirlActive(talkGo, talkItemParent, typeId, idList, ++order);
		tuiTemp.bgSprite.spriteName = "game_talk08";

		// Flags the grid to lay out all the new children on its next update, instead of after each
		// clone.
		talkItemParent.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private static UI_TalkUIItem Init_TalkTab_GirlActive(GameObject prefab, Transform talkItemParent, int typeId, List<int>idList, int order)
	{
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		// Reparenting keeps the world scale, so the local scale is reset to one. Without this the
		// clone's size would depend on the parent's scale.
		go.transform.parent = talkItemParent;
		go.transform.localScale = Vector3.one;
		go.name = order.ToString();

		UI_TalkUIItem tuiTemp = go.GetComponent<UI_TalkUIItem>();
		tuiTemp.isGirlActive_ = true;
		tuiTemp.typeId_ = typeId;
		
		// Only the first id of the type's list is read, and an empty list throws here.
		int idTemp = idList[0];
		Talk_GirlActive_Config cfTemp = Talk_GirlActive_Config.dict_[idTemp];
		
		tuiTemp.actionValueLabel.text = Player.Instance.talkGirlActiveNeedActionValue_.Value.ToString();
		tuiTemp.typeNameLabel.localizeText = cfTemp.chatType_;
		
		return tuiTemp;
	}
	
	private static UI_TalkUIItem Init_TalkTab_ManActive(GameObject prefab, Transform talkItemParent, int typeId, List<int>idList, int order)
	{
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		go.transform.parent = talkItemParent;
		go.transform.localScale = Vector3.one;
		go.name = order.ToString();
		
		UI_TalkUIItem tuiTemp = go.GetComponent<UI_TalkUIItem>();
		tuiTemp.isGirlActive_ = false;
		tuiTemp.typeId_ = typeId;

		// This works like the girl-active case, but reads Talk_ManActive_Config and the man-active
		// action cost.
		int idTemp = idList[0];
		Talk_ManActive_Config cfTemp = Talk_ManActive_Config.dict_[idTemp];
		
		tuiTemp.actionValueLabel.text = Player.Instance.talkManActiveNeedActionValue_.Value.ToString();
		
		tuiTemp.typeNameLabel.localizeText = cfTemp.chatType_;
		
		return tuiTemp;
	}
}
