using System.Collections.Generic;

/// <summary>
/// The tutorial's table: one row per content (a line of the man, the girl or the narrator, and the
/// finger marker it points at). An event is the rows with its eventId, shown in id order by
/// HelpManager.
/// </summary>
public class HelpConfig
{
	/// <summary>
	/// Lock types the tutorial points at (LockConfig.lockType_).
	/// </summary>
	public enum Help_LockType
	{
		TYPE_CATEGORIE = 1,	//视频（杂志也在这一页）
	}

	public int id_;
	public int eventId_;
	public int role_;				//0 无人说话，1 男主，2 女孩，3 旁白
	public string text_ = string.Empty;		//Localization key
	public string marker_ = string.Empty;	//手指标记的名字（DynamicUIManager.GetHelpObject）
	public string click_ = string.Empty;	//标记上的点击组件（预制中挂在标记上的那个）
	public string[] flags_;			//这一步期间为true的HelpManager标志
	public int stateOne_;			//这一步期间的curEventStateOne_
	public bool tap_;				//点击屏幕任意处进入下一步
	public string[] finish_;		//事件的最后一步：结束后开始的事件id，或设为true的标志

	public const string ConfigFileName = "HelpConfig";

	public static Dictionary<int, HelpConfig> dict_ = new Dictionary<int, HelpConfig>();

	static Dictionary<int, List<HelpConfig>> eventDict_ = new Dictionary<int, List<HelpConfig>>();

	/// <summary>
	/// The contents of an event in id order; empty when the event has none.
	/// </summary>
	public static List<HelpConfig> GetByEventId(int eventId)
	{
		List<HelpConfig> list;
		if (!eventDict_.TryGetValue(eventId, out list))
		{
			list = new List<HelpConfig>();
		}
		return list;
	}

	public static void Load()
	{
		ClearAll();

		string configText = ConfigUtil.GetConfigText(ConfigFileName);

		System.IO.StringReader reader = new System.IO.StringReader(configText);

		string headerLine = reader.ReadLine();

		string line = reader.ReadLine();
		while (line != null)
		{
			if (line.Trim() == string.Empty)
			{
				line = reader.ReadLine();
				continue;
			}

			string[] subStrArray = line.Split('\t');

			int subStrArrayIndex = -1;
			HelpConfig data = new HelpConfig();

			// Column order: id, eventId, role, text, marker, click, flag, stateOne, tap, finish.
			subStrArrayIndex++; data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.eventId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.role_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.text_ = subStrArray[subStrArrayIndex].Trim();
			subStrArrayIndex++; data.marker_ = subStrArray[subStrArrayIndex].Trim();
			subStrArrayIndex++; data.click_ = subStrArray[subStrArrayIndex].Trim();
			subStrArrayIndex++; data.flags_ = SplitList(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.stateOne_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.tap_ = ConfigUtil.ToBool(subStrArray[subStrArrayIndex]);
			subStrArrayIndex++; data.finish_ = SplitList(subStrArrayIndex < subStrArray.Length ? subStrArray[subStrArrayIndex] : string.Empty);

			dict_[data.id_] = data;

			line = reader.ReadLine();
		}

		foreach (HelpConfig cf in dict_.Values)
		{
			if (!eventDict_.ContainsKey(cf.eventId_))
			{
				eventDict_[cf.eventId_] = new List<HelpConfig>();
			}
			eventDict_[cf.eventId_].Add(cf);
		}

		foreach (List<HelpConfig> list in eventDict_.Values)
		{
			list.Sort((a, b) => a.id_.CompareTo(b.id_));
		}
	}

	// "a|b" -> {a, b}; an empty cell -> {}
	static string[] SplitList(string cell)
	{
		return cell.Trim().Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
	}

	public static void ClearAll()
	{
		dict_.Clear();
		eventDict_.Clear();
	}
}
