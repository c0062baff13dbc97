/*
 * Closes the talk screen, either from this button's click or from other code through the static
 * CloseTalk. It restores the bottom bar and touch input, hides both talk panels, stops delaying
 * the event queue, unloads the talk scroll prefab and reports how long the talk lasted.
 */
using UnityEngine;

public class UI_Talk_CloseBtn : MonoBehaviour {
	
	void OnClick()
	{
		CloseTalk();
	}
	
	public static void CloseTalk()
	{
		// Makes UI_TouchScreenManager drop the next finger-up, so the tap that closed the talk is
		// not read as a touch on the character.
		UIManager.Instance.uiTouchScreenManager.IsIgnoreFirstFingerUp_ = true;
		
		UIManager.Instance.bottomBarObj.SetActive(true);
		
		// 取消卡片点击
		UIManager.Instance.talkScrollTab.gameObject.SetActive(false);

		UIManager.Instance.talkGirlActivePanel.gameObject.SetActive(false);
		// Hide also removes the man panel's tap listener and unloads its playing answer.
		UIManager.Instance.talkManActivePanel.Hide();
		
		// 关闭倚靠状态
		UIManager.Instance.talkStandByObj.SetActive(false);

		// 打开触摸屏
		UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
		
		// 事件队列不再延迟
		LockEventQueue.Instance.WillDelay = false;

		// 卸载scroll_room【卡片聊天界面】预制文件
		DynamicUIManager.Instance.UnLoadPrefab("UI_Scroll_Talk");

		// 记录友点--卡片聊天时长，结束
		StatisticEvent_TimeQuery statiscEvent = StatisticEventTimeManager.Instance.talk_TimeQuery_;
		// The timer is ended before its elapsed milliseconds are read and reported.
		statiscEvent.End();
		long elapMill = statiscEvent.GetElapsedInMillseconds();
		StatisticalUtils.OnEventDuration(" go_chat_time", elapMill);
	}
}
