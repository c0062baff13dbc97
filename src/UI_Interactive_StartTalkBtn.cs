/*
 * Starts the talk view. On first use it loads the talk scroll prefab and stores its parts in
 * UIManager. It then hides the interactive panel and bottom bar, shows the talk scroll and pushes
 * it onto the panel stack, and disables touch operation on the screen. Finally it delays lock
 * events and starts the talk time statistic.
 */
using UnityEngine;

public class UI_Interactive_StartTalkBtn : MonoBehaviour
{
    private void OnClick()
    {
		bool isCreate = false;
	    if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_Scroll_Talk")) 
		{
			isCreate = true;
			DynamicUIManager.Instance.LoadPrefab("UI_Scroll_Talk", null);			
		}
        // The wiring runs only when the prefab was just loaded; later clicks reuse the references
        // already stored in UIManager.
        if (isCreate)
        {
			GameObject prefab = DynamicUIManager.Instance.GetPrefab("UI_Scroll_Talk");
			
            UI_Scroll_Talk talkRoll = prefab.GetComponent<UI_Scroll_Talk>();
			UIManager.Instance.talkScrollTab = prefab.GetComponent<UI_Scroll>();
			
			UIManager.Instance.talkGirlActivePanel = talkRoll.talkGirlActivePanel;
			UIManager.Instance.talkManActivePanel = talkRoll.talkManActivePanel;
            UIManager.Instance.talkStandByObj = talkRoll.talkStandByObj;

            UI_Scroll_Talk.InitUI_TalkTab(talkRoll.talkUIItemPrefab);
        }

        UIManager.Instance.InteractivePanel.canHide_ = true;
        UIManager.Instance.InteractivePanel.Hide();
        UIManager.Instance.bottomBarObj.SetActive(false);

        UIManager.Instance.talkScrollTab.gameObject.SetActive(true);
        UIManager.Instance.talkScrollTab.rootForBounds.gameObject.SetActive(true);

        // Pushing the scroll onto the panel stack makes it part of the panel navigation.
        UI_PanelBase.PushInPanelStack(UIManager.Instance.talkScrollTab.gameObject);

        UIManager.Instance.talkStandByObj.SetActive(true);

        // Screen touch operation stays off until other code turns it back on.
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false; 

        LockEventQueue.Instance.WillDelay = true;
        StatisticalUtils.OnEvent(" go_chat");
        StatisticEventTimeManager.Instance.talk_TimeQuery_.Start();
    }
}
