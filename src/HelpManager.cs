using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial (新手引导) controller. An event is the HelpConfig rows with its id, shown one at a time
/// on UI_HelpPanel; NextContent() passes the current one. A content waits for one of three things:
/// a click on its finger marker (the marker carries the click component the row names), a game
/// handler that sees the row's flags or stateOne, or (tap) a finger-up anywhere. When the last
/// content is passed the event is finished and saved, and the row's finish list chains on.
/// </summary>
public class HelpManager
{
	private static HelpManager instance_ = new HelpManager();
	public static HelpManager Instance
	{
		get
		{
			return instance_;
		}
	}

	// The first entry to the main screen starts this event (and those it chains to right away).
	const int firstEventId_ = 1;

	/// <summary>
	/// Event id -> finished; saved by SaveManager as HelpSave.
	/// </summary>
	public Dictionary<int, bool> eventFinishDict_ = new Dictionary<int, bool>();

	/// <summary>
	/// The stateOne of the current content (0 when none); handlers compare it to pick their step.
	/// </summary>
	public int curEventStateOne_;

	// Flags a content sets while it is current (HelpConfig flag column) and clears when passed.
	public bool isFinger_Video_1_;
	public bool is_finger_lock_fanye_;
	public bool is_finger_gift_1_;
	public bool is_finger_small_game_start_1_;
	public bool is_finger_feed_button_;
	public bool is_finger_feed_1;
	public bool is_finger_recharge_;
	public bool is_finger_recharge_item;
	public bool is_time_delay_and_close_date_;
	public bool is_back_to_date_panel_;
	public bool help8_is_can_not_quick_unlock_;
	public bool help8_is_show_finger_quick_unlock_;
	public bool help9_is_finger_video_14_;
	public bool help9_is_fix_view_on_video_14_;

	// Flags an event sets when it finishes (HelpConfig finish column); the handler that reads one
	// starts the next event or shows the effect.
	public bool nextIsEvent_3_;
	public bool nextIsEvent_4_;
	public bool nextIsEvent_5_;
	public bool willShowEvent_9_;
	public bool is_event_4_show_sub_effect_;

	/// <summary>
	/// Set by a handler whose own touch must not pass the tap content that follows: the finger-up
	/// wait of that content starts a frame later.
	/// </summary>
	public bool ignore_first_event_;

	int curEventId_;
	List<HelpConfig> contents_;
	int contentIndex_;
	// The current content's marker as last shown; a marker registered anew (its panel opened after
	// NextContent, or closed and opened again) is another object and is shown in its turn.
	GameObject shownMarker_;
	// Frames until the finger-up of a tap content is listened to.
	int tapWaitFrames_;

	/// <summary>
	/// The running event, 0 when none.
	/// </summary>
	public int CurrentEventId
	{
		get
		{
			return curEventId_;
		}
	}

	/// <summary>
	/// No tutorial event is running (then the game saves on pause and back works as usual).
	/// </summary>
	public bool HasFinishEvent
	{
		get
		{
			return curEventId_ == 0;
		}
	}

	public bool IsEventFinish(int eventId)
	{
		bool finish;
		return eventFinishDict_.TryGetValue(eventId, out finish) && finish;
	}

	public void ShowEvent_3() { ShowEventById(3); }
	public void ShowEvent_4() { nextIsEvent_4_ = false; ShowEventById(4); }
	public void ShowEvent_5() { ShowEventById(5); }
	public void ShowEvent_7() { ShowEventById(7); }
	public void ShowEvent_8() { ShowEventById(8); }
	public void ShowEvent_9() { ShowEventById(9); }
	public void ShowEvent_10() { ShowEventById(10); }
	public void ShowEvent_44() { ShowEventById(44); }
	public void ShowEvent_45() { ShowEventById(45); }

	/// <summary>
	/// Starts an event unless it is finished or another one is running.
	/// </summary>
	public void ShowEventById(int eventId)
	{
		if (IsEventFinish(eventId) || !HasFinishEvent)
		{
			return;
		}

		List<HelpConfig> list = HelpConfig.GetByEventId(eventId);
		if (list.Count == 0)
		{
			LConsole.LogWarning("新手引导事件没有内容 : " + eventId);
			return;
		}

		LConsole.Log("开始新手引导事件 : " + eventId);
		curEventId_ = eventId;
		contents_ = list;
		contentIndex_ = 0;
		ShowContent();
	}

	public void NextContent()
	{
		if (HasFinishEvent)
		{
			return;
		}

		LeaveContent(contents_[contentIndex_]);

		contentIndex_++;
		if (contentIndex_ < contents_.Count)
		{
			ShowContent();
		}
		else
		{
			FinishEvent();
		}
	}

	/// <summary>
	/// Points at a finger marker of the current content: shows it, with the click component the
	/// content names (the one the marker's prefab carries).
	/// </summary>
	public void ShowInfo(GameObject fingerObj)
	{
		if (fingerObj == null || HasFinishEvent)
		{
			return;
		}

		HelpConfig cf = contents_[contentIndex_];
		if (fingerObj.name != cf.marker_)
		{
			return;
		}

		shownMarker_ = fingerObj;
		if (cf.click_ != string.Empty && fingerObj.GetComponent(System.Type.GetType(cf.click_)) == null)
		{
			fingerObj.AddComponent(System.Type.GetType(cf.click_));
		}
		HelpUtil.SetActiveSafe(fingerObj, true);
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

	/// <summary>
	/// Ticked by MainGame: starts the first event on the main screen, finds a marker whose panel
	/// opened late, and starts listening for the tap of a tap content.
	/// </summary>
	public void Update()
	{
		if (HasFinishEvent)
		{
			int eventId = firstEventId_;
			while (IsEventFinish(eventId))
			{
				eventId = ChainedEventId(eventId);
			}
			// An event whose nextIsEvent_N_ flag is set is started by that flag's handler.
			if (eventId != 0 && HelpConfig.GetByEventId(eventId).Count > 0 && !nextIsEvent_3_ && !nextIsEvent_4_ && !nextIsEvent_5_)
			{
				ShowEventById(eventId);
			}
			return;
		}

		GameObject marker = DynamicUIManager.Instance.GetHelpObject(contents_[contentIndex_].marker_);
		if (marker != null && !ReferenceEquals(marker, shownMarker_))
		{
			ShowInfo(marker);
		}

		if (tapWaitFrames_ > 0)
		{
			if (ignore_first_event_)
			{
				ignore_first_event_ = false;
				tapWaitFrames_ = 2;
			}
			else
			{
				tapWaitFrames_--;
				if (tapWaitFrames_ == 0)
				{
					UIManager.Instance.HelpPanel.SetFingerUpCallBack();
				}
			}
		}
	}

	void ShowContent()
	{
		HelpConfig cf = contents_[contentIndex_];
		LConsole.Log("新手引导 : " + curEventId_ + " - " + cf.id_);

		UI_HelpPanel panel = UIManager.Instance.HelpPanel;
		panel.Show();
		panel.SetAllOuterObject();

		HelpUtil.SetActiveSafe(panel.dlgObj, cf.role_ != 0);
		ShowRole(panel.manObj, panel.manTextObj, panel.manLabel, cf, 1);
		HelpUtil.SetActiveSafe(panel.man_Normal_Obj, cf.role_ == 1);
		ShowRole(panel.girlObj, panel.girlTextObj, panel.girlLabel, cf, 2);
		ShowRole(panel.gzryObj, panel.gzryTextObj, panel.gzryLabel, cf, 3);
		// The mask keeps the screen from being used while a line waits for a tap.
		HelpUtil.SetActiveSafe(panel.clickMask, cf.tap_);

		curEventStateOne_ = cf.stateOne_;
		SetFlags(cf.flags_, true);

		// The date-start marker opened the wheel with rolling off; this content is the roll.
		if (cf.marker_ == "finger_lucky_roll")
		{
			UIManager.Instance.LuckyPanel.canRollLucky_ = true;
		}

		ShowInfo(DynamicUIManager.Instance.GetHelpObject(cf.marker_));

		// Two frames: the touch that passed the last content, and the panel's deferred unsubscribe,
		// are over before the finger-up is listened to.
		tapWaitFrames_ = cf.tap_ ? 2 : 0;
	}

	static void ShowRole(GameObject roleObj, GameObject textObj, UILabel label, HelpConfig cf, int role)
	{
		bool show = cf.role_ == role;
		HelpUtil.SetActiveSafe(roleObj, show);
		HelpUtil.SetActiveSafe(textObj, show);
		if (show && label != null)
		{
			label.localizeText = cf.text_;
		}
	}

	void LeaveContent(HelpConfig cf)
	{
		SetFlags(cf.flags_, false);
		curEventStateOne_ = 0;
		shownMarker_ = null;

		if (cf.marker_ != string.Empty)
		{
			HelpUtil.SetActiveSafe(DynamicUIManager.Instance.GetHelpObject(cf.marker_), false);
		}

		if (cf.tap_)
		{
			tapWaitFrames_ = 0;
			UIManager.Instance.HelpPanel.DeleteFingerUpCallBack();
		}
	}

	void FinishEvent()
	{
		int eventId = curEventId_;
		string[] finish = contents_[contents_.Count - 1].finish_;

		LConsole.Log("新手引导事件完成 : " + eventId);
		curEventId_ = 0;
		contents_ = null;
		eventFinishDict_[eventId] = true;

		UIManager.Instance.HelpPanel.DelayHide();

		if (Player.Instance.CheckCanSave())
		{
			SaveManager.Instance.Save();
		}

		// An event id starts that event now; a flag name is set for the handler that reads it.
		for (int i = 0; i < finish.Length; i++)
		{
			int nextId = ConfigUtil.ToInt32(finish[i]);
			if (nextId > 0)
			{
				ShowEventById(nextId);
			}
			else
			{
				SetFlag(finish[i], true);
			}
		}
	}

	/// <summary>
	/// Skips the tutorial: every event is recorded finished and saved, as a finished one is.
	/// </summary>
	public void Skip()
	{
		if (!HasFinishEvent)
		{
			LeaveContent(contents_[contentIndex_]);
			curEventId_ = 0;
			contents_ = null;
		}
		LConsole.Log("跳过新手引导");
		foreach (HelpConfig cf in HelpConfig.dict_.Values)
		{
			eventFinishDict_[cf.eventId_] = true;
		}
		UIManager.Instance.HelpPanel.gameObject.SetActive(false);

		if (Player.Instance.CheckCanSave())
		{
			SaveManager.Instance.Save();
		}
	}

	// The event that the finish of eventId starts, right away or by the handler of its
	// nextIsEvent_N_ flag (a flag that a restart loses), 0 when none.
	static int ChainedEventId(int eventId)
	{
		List<HelpConfig> list = HelpConfig.GetByEventId(eventId);
		if (list.Count == 0)
		{
			return 0;
		}

		string[] finish = list[list.Count - 1].finish_;
		for (int i = 0; i < finish.Length; i++)
		{
			int nextId = ConfigUtil.ToInt32(finish[i].Replace("nextIsEvent_", string.Empty).TrimEnd('_'));
			if (nextId > 0)
			{
				return nextId;
			}
		}
		return 0;
	}

	void SetFlags(string[] flags, bool value)
	{
		for (int i = 0; i < flags.Length; i++)
		{
			SetFlag(flags[i], value);
		}
	}

	void SetFlag(string flagName, bool value)
	{
		System.Reflection.FieldInfo field = typeof(HelpManager).GetField(flagName);
		if (field == null || field.FieldType != typeof(bool))
		{
			LConsole.LogError("新手引导标志不存在 : " + flagName);
			return;
		}
		field.SetValue(this, value);
	}
}
