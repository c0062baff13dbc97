using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress of achievements and locks: the named condition counters, and per id whether it is
/// finished and whether its reward was received (all saved by SaveManager). A counter change
/// re-checks every achievement and lock whose conditions name it.
/// </summary>
public class AchievementManager
{
	private static AchievementManager instance_ = null;
	public static AchievementManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new AchievementManager();
			}
			return instance_;
		}
	}

	public const string Tag_Achievement = "achievement";
	public const string Tag_HeartLevel = "heart_level";
	public const string Tag_FirstTimeRecharge = "first_time_recharge";

	// 代码里直接计数的条件变量
	public static readonly string[] tagNames_ = { "login_count", "recharge_count", "talk", "game_count_paizhao", "game_count_pintu", "game_count_zhaocha", Tag_HeartLevel, Tag_FirstTimeRecharge };

	public Dictionary<string, PropertyCrypt<int>> conditionDict_ = new Dictionary<string, PropertyCrypt<int>>();

	public Dictionary<int, PropertyCrypt<bool>> achieve_FinishDict_ = new Dictionary<int, PropertyCrypt<bool>>();
	public Dictionary<int, PropertyCrypt<bool>> achieve_ReceiveDict_ = new Dictionary<int, PropertyCrypt<bool>>();
	public Dictionary<int, PropertyCrypt<bool>> lock_FinishDict_ = new Dictionary<int, PropertyCrypt<bool>>();
	public Dictionary<int, PropertyCrypt<bool>> lock_ReceiveDict_ = new Dictionary<int, PropertyCrypt<bool>>();

	// 有新的解锁物, 打开解锁面板时播放一次音效
	public bool hasNewLock_ = false;

	/// <summary>
	/// After the config tables are loaded and before the save is read: one counter per condition
	/// name, finish and receive flags per achievement and lock id. (Player keeps heart_level equal
	/// to its heart level.)
	/// </summary>
	public void InitTagName()
	{
		foreach (string tag in tagNames_)
		{
			AddTag(tag);
		}

		foreach (AchievementConfig cf in AchievementConfig.dict_.Values)
		{
			AddTags(cf.conditionDict_);
			AddFlag(achieve_FinishDict_, cf.id_);
			AddFlag(achieve_ReceiveDict_, cf.id_);
		}

		foreach (LockConfig cf in LockConfig.dict_.Values)
		{
			AddTags(cf.conditionDict_);
			AddFlag(lock_FinishDict_, cf.id_);
			AddFlag(lock_ReceiveDict_, cf.id_);
		}

	}

	void AddTags(Dictionary<string, AchievementCompare> dict)
	{
		foreach (string tag in dict.Keys)
		{
			if (tag != Tag_Achievement)
			{
				AddTag(tag);
			}
		}
	}

	void AddTag(string tag)
	{
		if (conditionDict_.ContainsKey(tag))
		{
			return;
		}

		PropertyCrypt<int> counter = new PropertyCrypt<int>(0);
		counter.OnValueChange += delegate { OnConditionChange(tag); };
		conditionDict_[tag] = counter;
	}

	static void AddFlag(Dictionary<int, PropertyCrypt<bool>> dict, int id)
	{
		if (!dict.ContainsKey(id))
		{
			dict[id] = new PropertyCrypt<bool>(false);
		}
	}

	static bool GetFlag(Dictionary<int, PropertyCrypt<bool>> dict, int id)
	{
		PropertyCrypt<bool> flag;
		return dict.TryGetValue(id, out flag) && flag.Value;
	}

	/// <summary>
	/// Sets the flag; false when it was already set.
	/// </summary>
	static bool SetFlag(Dictionary<int, PropertyCrypt<bool>> dict, int id)
	{
		if (GetFlag(dict, id))
		{
			return false;
		}
		AddFlag(dict, id);
		dict[id].Value = true;
		return true;
	}

	public int GetConditionValue(string tag)
	{
		PropertyCrypt<int> counter;
		return conditionDict_.TryGetValue(tag, out counter) ? counter.Value : 0;
	}

	/// <summary>
	/// Compares each condition not met yet with its counter; a met condition stays met (ret_).
	/// True when all are met.
	/// </summary>
	public bool CheckConditions(Dictionary<string, AchievementCompare> dict)
	{
		bool all = true;
		foreach (AchievementCompare c in dict.Values)
		{
			if (!c.ret_ && c.Compare(GetConditionValue(c.name)))
			{
				c.ret_ = true;
			}
			all &= c.ret_;
		}
		return all;
	}

	/// <summary>
	/// Re-checks the achievements and locks that name the counter. While the save is read the saved
	/// finish state is taken as it is.
	/// </summary>
	void OnConditionChange(string tag)
	{
		if (Player.Instance.isReadSave_)
		{
			return;
		}

		foreach (AchievementConfig cf in AchievementConfig.dict_.Values)
		{
			if (cf.conditionDict_.ContainsKey(tag))
			{
				cf.Verify();
			}
		}

		foreach (LockConfig cf in LockConfig.dict_.Values)
		{
			if (cf.conditionDict_.ContainsKey(tag))
			{
				cf.Verify();
			}
		}
	}

	/// <summary>
	/// First completion: marks it finished, flashes the achievement button, refreshes its row and
	/// re-checks what depends on achievements.
	/// </summary>
	public void OnAchievementFinish(AchievementConfig cf)
	{
		if (!SetFlag(achieve_FinishDict_, cf.id_))
		{
			return;
		}

		LConsole.Log("成就完成 : " + cf.id_);

		if (UIManager.Instance != null && !GetFlag(achieve_ReceiveDict_, cf.id_))
		{
			UIManager.Instance.achievementButtonEffect.PushId(cf.id_);
		}

		if (cf.itemObject_ != null)
		{
			cf.itemObject_.GetComponent<UI_AchievementUIItem>().VerifyFromLogic();
		}

		OnConditionChange(Tag_Achievement);
	}

	/// <summary>
	/// First opening: marks it finished, announces it through LockEventQueue and refreshes its
	/// items.
	/// </summary>
	public void OnLockFinish(LockConfig cf)
	{
		if (!SetFlag(lock_FinishDict_, cf.id_))
		{
			return;
		}

		LConsole.Log("解锁完成 : " + cf.id_);

		hasNewLock_ = true;

		if (!GetFlag(lock_ReceiveDict_, cf.id_))
		{
			LockEventQueue.Instance.Push(cf);
		}

		foreach (GameObject obj in new List<GameObject>(cf.itemObjectList_))
		{
			if (obj != null)
			{
				obj.GetComponent<UI_LockUIItem>().VerifyFromLogic();
			}
		}
	}

	/// <summary>
	/// 首充状态变化 : first_time_recharge 为 1 表示已经首充
	/// </summary>
	public void On_FirstTimeRecharge_Change_Lock(bool isFinish)
	{
		conditionDict_[Tag_FirstTimeRecharge].Value = isFinish ? 1 : 0;
	}

	public void RefreshUI_Achievement()
	{
		foreach (AchievementConfig cf in AchievementConfig.dict_.Values)
		{
			if (cf.itemObject_ != null)
			{
				cf.itemObject_.GetComponent<UI_AchievementUIItem>().Verify();
			}
		}
	}

	public void RefreshUI_Lock()
	{
		foreach (LockConfig cf in LockConfig.dict_.Values)
		{
			foreach (GameObject obj in new List<GameObject>(cf.itemObjectList_))
			{
				if (obj != null)
				{
					obj.GetComponent<UI_LockUIItem>().Verify();
				}
			}
		}
	}

	/// <summary>
	/// Orders the achievement rows: finished but not received first, then unfinished, then
	/// received; the grid orders its children by name.
	/// </summary>
	public void SortAchieveUIItem()
	{
		UIGrid grid = null;
		foreach (AchievementConfig cf in AchievementConfig.dict_.Values)
		{
			if (cf.itemObject_ == null)
			{
				continue;
			}

			int rank = 1;
			if (GetFlag(achieve_FinishDict_, cf.id_))
			{
				rank = GetFlag(achieve_ReceiveDict_, cf.id_) ? 2 : 0;
			}
			cf.itemObject_.name = rank.ToString() + cf.id_.ToString("D8");

			if (cf.itemObject_.transform.parent != null)
			{
				grid = cf.itemObject_.transform.parent.GetComponent<UIGrid>();
			}
		}

		if (grid != null)
		{
			grid.repositionNow = true;
		}
	}

	public List<int> GetNotReceiveAchievementList()
	{
		List<int> list = new List<int>();
		foreach (AchievementConfig cf in AchievementConfig.dict_.Values)
		{
			cf.Verify();
			if (GetFlag(achieve_FinishDict_, cf.id_) && !GetFlag(achieve_ReceiveDict_, cf.id_))
			{
				list.Add(cf.id_);
			}
		}
		list.Sort();
		return list;
	}

	public List<int> GetNotReceiveLockList()
	{
		List<int> list = new List<int>();
		foreach (LockConfig cf in LockConfig.dict_.Values)
		{
			cf.Verify();
			if (GetFlag(lock_FinishDict_, cf.id_) && !GetFlag(lock_ReceiveDict_, cf.id_))
			{
				list.Add(cf.id_);
			}
		}
		list.Sort();
		return list;
	}
}
