using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One backup slot as the load-save panel lists it.
/// </summary>
public class BackUpSnapshot
{
	public int index_;
	public bool isEmpty_ = true;
	public int heartLevel_;
	public int heartValue_;
	public DateTime saveTime_;
}

/// <summary>
/// Automatic backups of the save, kept in SecurityPrefs in 8 slots used in turn: the whole save
/// record (SaveToJson) under "AutoBackUp_&lt;slot&gt;" and its time under "AutoBackUpTime_&lt;slot&gt;".
/// MainGame.Update ticks it: the first frame after the save is read in a process takes a backup,
/// then one every BackUpInterval seconds. Load(index) writes a slot back as the role's save, so the next
/// main-scene entry reads it.
/// </summary>
public class AutoBackUpGame
{
	public const int SlotCount = 8;
	public const float BackUpInterval = 300f;	// 5分钟

	public const string Tag_BackUp = "AutoBackUp_";
	public const string Tag_BackUpTime = "AutoBackUpTime_";
	public const string Tag_BackUpNextSlot = "AutoBackUpNextSlot";

	private static AutoBackUpGame instance_ = null;

	public static AutoBackUpGame Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new AutoBackUpGame();
			}
			return instance_;
		}
	}

	public List<BackUpSnapshot> backSnapshotList_ = new List<BackUpSnapshot>();

	private float elapsed_ = BackUpInterval;

	private AutoBackUpGame()
	{
		for (int i = 0; i < SlotCount; i++)
		{
			backSnapshotList_.Add(ReadSnapshot(i));
		}
	}

	public void Update()
	{
		elapsed_ += Time.deltaTime;
		if (elapsed_ < BackUpInterval || !Player.Instance.hasLoadSave_)
		{
			return;
		}
		elapsed_ = 0f;

		int slot = SecurityPrefs.GetInt(Tag_BackUpNextSlot, 0) % SlotCount;
		SecurityPrefs.SetString(Tag_BackUp + slot, SaveToJson.GetSaveJsonString());
		SecurityPrefs.SetString(Tag_BackUpTime + slot, SaveManager.ConvertDateTimeToString(DateTime.Now));
		SecurityPrefs.SetInt(Tag_BackUpNextSlot, (slot + 1) % SlotCount);
		SecurityPrefs.Save();

		backSnapshotList_[slot] = ReadSnapshot(slot);
		LConsole.Log("自动备份 slot : " + slot);
	}

	public void Load(int index)
	{
		Dictionary<string, string> dict = ReadRecord(index);
		string roleKey = SaveManager.Instance.lastRoleNameKey_.Value;
		if (dict == null || !dict.ContainsKey(roleKey))
		{
			LConsole.LogError("备份不存在 index : " + index);
			return;
		}

		// SaveManager.SetString writes under the current role, so the backup's role comes first
		string roleName = dict[roleKey];
		Player.Instance.roleName_.Value = roleName;

		foreach (KeyValuePair<string, string> kv in dict)
		{
			if (kv.Key == roleKey || kv.Key == SaveManager.Tag_GoldValue_Url || kv.Key == SaveManager.Tag_PeachTreeCurrent_LastTimeGiveWatering)
			{
				continue;
			}
			SaveManager.SetString(kv.Key, kv.Value ?? string.Empty);
		}

		if (dict.ContainsKey(SaveManager.Tag_GoldValue_Url))
		{
			SecurityPrefs.SetString(SaveManager.Tag_GoldValue_Url, dict[SaveManager.Tag_GoldValue_Url]);
		}
		SecurityPrefs.SetString(roleKey, roleName);
		SecurityPrefs.SetString(roleName, SaveManager.GetSafeIdentifier());
		SecurityPrefs.Save();

		LConsole.Log("读取备份 index : " + index + ", 角色 : " + roleName);
	}

	private static Dictionary<string, string> ReadRecord(int index)
	{
		string json = SecurityPrefs.GetString(Tag_BackUp + index, string.Empty);
		if (json == string.Empty)
		{
			return null;
		}
		return JsonMapper.ToObject<Dictionary<string, string>>(json);
	}

	private static BackUpSnapshot ReadSnapshot(int index)
	{
		BackUpSnapshot snapshot = new BackUpSnapshot();
		snapshot.index_ = index;

		Dictionary<string, string> dict = ReadRecord(index);
		if (dict == null)
		{
			return snapshot;
		}

		string heartLevel;
		string heartValue;
		dict.TryGetValue(SaveManager.Tag_HeartLevel, out heartLevel);
		dict.TryGetValue(SaveManager.Tag_HeartValueEachLevel, out heartValue);
		snapshot.heartLevel_ = ConfigUtil.ToInt32(heartLevel ?? string.Empty);
		snapshot.heartValue_ = ConfigUtil.ToInt32(heartValue ?? string.Empty);
		snapshot.saveTime_ = SaveManager.ConvertStringToDateTime(SecurityPrefs.GetString(Tag_BackUpTime + index, "0"));
		snapshot.isEmpty_ = false;
		return snapshot;
	}
}
