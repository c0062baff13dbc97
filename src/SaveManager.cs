/*
 * Saves one role's game state to SecurityPrefs and restores it. Save gathers state from Player,
 * GameTimeManager, HelpManager, AchievementManager, LevelTurnManager, the achievement and lock
 * config tables and the money tree, turns most of it into plain strings or LitJson text, and
 * writes it through SetString. SetString ties each key and value to the current role name. Open
 * reads the last role name, checks the device identifier stored for that role, sets Player's role
 * name and then calls Read. Read pulls each key back through GetString and hands it to a static
 * setter that applies it to the live objects. Role name must be set before any GetString or
 * SetString call, because both build their keys from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class SaveManager
{
    public static SaveManager Instance
    {
        get
        {
            // Lazily creates the single instance on first access.
            if(instance_ == null)
            {
                instance_ = new SaveManager();
            }
            return instance_;
        }
    }

    /// <summary>
    /// Its Value is the SecurityPrefs key that holds the name of the last saved role. It is read
    /// and written directly, not through SetString, because the role name is not known until this
    /// key has been read.
    /// </summary>
    public PropertyCrypt<string> lastRoleNameKey_ = new PropertyCrypt<string>("LastRoleName");

    /// <summary>
    /// One-shot callback: Save copies it, clears the field, then invokes the copy, so each
    /// registration fires for at most one save.
    /// </summary>
    public OnSaveFinishDelegate onSaveFinishFunc_;

    /// <summary>
    /// SaveGirl sets this to true at the end of every save; the shown code never sets it to false.
    /// </summary>
    public bool hasSaveCurrentTime_ = true;

    public delegate void OnSaveFinishDelegate();

    public bool IsSaveEmpty()
    {
        // Reads the unprefixed last-role key; a missing or empty value means no role has ever been
        // saved.
        string str = SecurityPrefs.GetString(lastRoleNameKey_.Value);
        if(string.IsNullOrEmpty(str))
        {
            // Both branches log through LogError, whatever the result.
            LConsole.LogError("IsSaveEmpty true");
            return true;
        }
        else
        {
            LConsole.LogError("IsSaveEmpty false");
            return false;
        }
    }

    /// <summary>
    /// 打开一个存档。
    /// </summary>
    public void Open()
    {
        // Entry point for loading. It only proceeds when a last role name exists; otherwise it
        // logs a warning and leaves the in-memory state as it is.
        string roleName = SecurityPrefs.GetString(lastRoleNameKey_.Value);

        if(!string.IsNullOrEmpty(roleName))
        {
            LConsole.Log("直接打开上次的角色 : " + roleName);
            Open(roleName);
        }
        else
        {
            LConsole.LogWarning("没有角色");
        }
    }

    // 打开存档。
    private void Open(string roleName)
    {
        // SaveGirl stores the device identifier under the role name itself. A missing entry or a
        // save written on another device fails this comparison, and the method returns before the
        // role name or any state is touched.
        string safe_identifer = SecurityPrefs.GetString(roleName);

        if(safe_identifer != SaveManager.GetSafeIdentifier())
        {
            LConsole.LogWarning("角色不存在或者校验没通过");
            return;
        }

        // This has to come before Read, since every GetString key is prefixed with this role name.
        Player.Instance.roleName_.Value = roleName;

        // 读档
        Read();
    }

    // 读取存档内容。
    private void Read()
    {
        LConsole.Log("读取存档开始");

        // Raised for the whole load and lowered at the end; an exception from any loader in
        // between leaves it raised.
        Player.Instance.isReadSave_ = true;

        // 读取游戏世界时间。
        Read_GameTime();

        // 读取新手指引。
        Read_Help();

        // 读取属性相关。

        string isFirstTimePlayLuckyRoll_str = GetString(Tag_IsFirstTimePlayLuckyRoll);
        // Each key is fetched with GetString and passed to its matching static setter. A missing
        // key comes back as string.Empty, which every setter here ignores, so absent fields keep
        // their current in-memory values.
        SetIsFirstTimePlayLuckyRollFromJson(isFirstTimePlayLuckyRoll_str);

        string heartValueEachLevel_str = GetString(Tag_HeartValueEachLevel);
        SetHeartValueEachLevelFromJson(heartValueEachLevel_str);

        string heartValueEachLevel_Extra_str = GetString(Tag_HeartValueEachLevel_Extra);
        SetHeartValueEachLevel_Extra_FromJson(heartValueEachLevel_Extra_str);

        string heartLevel_str = GetString(Tag_HeartLevel);
        SetHeartLevelFromJson(heartLevel_str);

        string hungeryValue_str = GetString(Tag_HungeryValue);
        SetHungerValueFromJson(hungeryValue_str);

        string healthValue_str = GetString(Tag_HealthValue);
        SetHealthValueFromJson(healthValue_str);

        string moodValue_str = GetString(Tag_MoodValue);
        SetMoodValueFromJson(moodValue_str);

        string actionValue_str = GetString(Tag_ActionValue);
        SetActionValueFromJson(actionValue_str);

        string goldValue_str = GetString(Tag_GoldValue);
        SetGoldValueFromJson(goldValue_str);

        string diamondValue_str = GetString(Tag_DiamondValue);
        SetDiamondValueFromJson(diamondValue_str);

        // 读取服装相关。
        Read_Clothing();

        // 小游戏的分数。
        Read_SmallGameScore();

        // 物品使用次数。
        Read_ItemUseCount();

        // 成就
        Read_Achievement_Variable();
        // Achievements are restored receive-then-finish, and locks likewise receive-then-finish;
        // the same order is kept for the lock calls below.
        Read_Achievement_AchievementReceive();
        Read_Achievement_AchievementFinish();
        Read_Achievement_LockReceive();
        Read_Achievement_LockFinish();
        Read_AchievementCondition();
        Read_LockCondition();

        // 到达某个亲密度等级的次数.
        Read_HeartLevelTurn();

        // 运行到哪一个服装状态.
        Read_CurrentClothing();

        Read_Volume();

        Read_CurrentPeachTreeLevel();

        Read_PeachTreeWateringCount();

        Read_MoneyTree();

        // 排行相关

        string ranking_roleName = GetString(Tag_RankingRoleName);
        // Unlike the other setters, SetRankingRoleName has no empty check, so a missing key sets
        // the ranking name to string.Empty.
        SetRankingRoleName(ranking_roleName);

        Player.Instance.isReadSave_ = false;

        LConsole.Log("读取存档结束");
    }


    /// <summary>
    /// These setters are public and static, so callers outside Read can apply a single stored
    /// value. The guard compares against string.Empty only, so a null argument is passed through to
    /// the converter.
    /// </summary>
    public static void SetIsFirstTimePlayLuckyRollFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.isFirstTimePlayLuckyRoll_.Value = ConfigUtil.ToBool(json_str);
    }

    // 亲密度总值。
    public static void SetHeartValueEachLevelFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        int heart_value = ConfigUtil.ToInt32(json_str);

        LConsole.Log(" ############### 读取存档 HeartValue ： " + heart_value);

        // The heart value and its extra part are applied with SetValueWithoutEvent, while most
        // other stats use the Value setter.
        Player.Instance.heartValueEachLevel_.SetValueWithoutEvent(heart_value);
    }

    public static void SetHeartValueEachLevel_Extra_FromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Save_Property writes this value with format "F2", so it comes back rounded to two
        // decimals: 3.14159 is stored as "3.14" and read as 3.14.
        float heart_value_extra = ConfigUtil.ToFloat(json_str);

        LConsole.Log(" ############### 读取存档 heart_value_extra ： " + heart_value_extra);

        Player.Instance.heartValueEachLevel_Extra_.SetValueWithoutEvent(heart_value_extra);
    }

    // 亲密度等级。
    public static void SetHeartLevelFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // From here on, values are assigned through the Value setter rather than
        // SetValueWithoutEvent.
        Player.Instance.heartLevel_.Value = ConfigUtil.ToInt32(json_str);
    }

    // 饱食值。
    public static void SetHungerValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.hungeryValue_.Value = ConfigUtil.ToInt32(json_str);
    }


    // 健康值。
    public static void SetHealthValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.healthValue_.Value = ConfigUtil.ToInt32(json_str);
    }


    // 心情值。
    public static void SetMoodValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.moodValue_.Value = ConfigUtil.ToInt32(json_str);
    }

    // 行动力。
    public static void SetActionValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.actionValue_.Value = ConfigUtil.ToInt32(json_str);
    }

    public static void SetGoldValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.goldValue_.Value = ConfigUtil.ToInt32(json_str);
    }

    public static void SetDiamondValueFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Player.Instance.diamondValue_.Value = ConfigUtil.ToInt32(json_str);
    }

    public static void SetRankingRoleName(string json_str)
    {
        // Assigns the raw string, empty or not.
        Player.Instance.rankingRoleName_ = json_str;
    }
        
    /// <summary>
    /// Writes the time unprefixed, outside SetString, and then queues a save through
    /// BatchSaveController instead of flushing immediately.
    /// </summary>
    public static void SaveDateTime(DateTime dateTime)
    {
        LConsole.Log("保存 Tag_LastSaveTime - LastSaveTime : " + dateTime.ToString());

        string time_str = ConvertDateTimeToString(dateTime);

        SecurityPrefs.SetString(Tag_LastSaveTime, time_str);
        BatchSaveController.Instance.PushSaveRequest();
    }

    /// <summary>
    /// DateTime.ToBinary packs ticks and Kind into one long, written here in decimal.
    /// ConvertStringToDateTime reverses it with DateTime.FromBinary, so both ends must use this
    /// pair.
    /// </summary>
    public static string ConvertDateTimeToString(DateTime dateTime)
    {
        long binaryTime = dateTime.ToBinary();
        return binaryTime.ToString();
    }

    public static DateTime ConvertStringToDateTime(string str)
    {
        // Convert.ToInt64 throws FormatException on non-numeric text; a null string gives 0.
        long binaryDate = Convert.ToInt64(str);

        return DateTime.FromBinary(binaryDate);
    }

    public static DateTime ReadDateTime()
    {
        // Read from the unprefixed key written by SaveDateTime.
        string str = SecurityPrefs.GetString(Tag_LastSaveTime, string.Empty);
        if(str != string.Empty)
        {
            DateTime lastSaveTime = ConvertStringToDateTime(str);
            LConsole.Log("上次保存时间 ： " + lastSaveTime.ToString());

            return lastSaveTime;
        }
        else
        {
            LConsole.LogError("上次保存的时间为空");

            // With no stored time this returns default(DateTime), which equals DateTime.MinValue,
            // so callers cannot tell "never saved" from a real value without comparing against it.
            return new DateTime();
        }
    }

    // 读取游戏时间。
    private void Read_GameTime()
    {
        // The key is a literal rather than a Tag constant and must stay identical to the one in
        // Save_GameTime.
        string game_time_str = GetString("game_time");
        SetGameTimeFromJson(game_time_str);
    }

    public static void SetGameTimeFromJson(string gameTime)
    {
        if(gameTime == string.Empty)
        {
            return;
        }

        // Game time is stored as a double. lastHour_ is set after time_, so it picks up the Hour
        // reported once the restored time is in place.
        GameTimeManager.Instance.time_.Value = ConfigUtil.ToDouble(gameTime);

        GameTimeManager.Instance.lastHour_.Value = GameTimeManager.Instance.Hour;
    }
    // 读取新手指引。
    private void Read_Help()
    {
        string json_str = GetString(Tag_HelpSave);

        SetHelpFromJson(json_str);
    }
    
    public static void SetHelpFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Merges into the live dictionary rather than replacing it, so ids absent from the JSON
        // keep their current values.
        Dictionary<int, bool> help_eventFinish = HelpManager.Instance.eventFinishDict_;

        // JSON object keys are strings, so ids come back as text and are converted to int.
        // Example: {"1":true,"4":false} sets entries 1 and 4.
        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            help_eventFinish[id] = kv.Value;
        }
    }

    // 读取服装相关。
    private void Read_Clothing()
    {
        string json_str = GetString(Tag_Clothing);

        if(json_str == string.Empty)
        {
            LConsole.Log("没有保存当前的衣服");
            return;
        }

        SetClothingFromJson(json_str);
    }

    public static void SetClothingFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Ownership flags are written into PropertyCrypt entries that must already exist in
        // clothingBuyMap_.
        Dictionary<int, PropertyCrypt<bool>> clothingBuyMap = Player.Instance.clothingBuyMap_;

        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            // The indexer throws KeyNotFoundException for an id the map does not already contain;
            // no entry is created here.
            clothingBuyMap[id].Value = kv.Value;
        }
    }


    private void Read_SmallGameScore()
    {
        string json_str = GetString(Tag_SmallGameScore);

        SetSmallGameScoreFromJson(json_str);
    }

    public static void SetSmallGameScoreFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<int, PropertyCrypt<int>> smallGameScore = Player.Instance.smallGameScore_;

        Dictionary<string, int> dict = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(json_str);

        foreach(KeyValuePair<string, int> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            // Same rule as clothing: each saved id must already be a key in smallGameScore_.
            smallGameScore[id].Value = kv.Value;
        }
    }

    // 读取物品使用次数。
    private void Read_ItemUseCount()
    {
        string json_str = GetString(Tag_ItemUseCount);

        SetItemUseCountFromJson(json_str);
    }

    public static void SetItemUseCountFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<int, PropertyCrypt<int>> itemUseCount = Player.Instance.itemUseCountDict_;

        Dictionary<string, int> dict = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(json_str);

        foreach(KeyValuePair<string, int> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);

            // Unlike the clothing and score loaders, missing ids are created here, so any id found
            // in the save is accepted.
            if(!itemUseCount.ContainsKey(id))
            {
                PropertyCrypt<int> v = new PropertyCrypt<int>();
                itemUseCount[id] = v;
            }

            itemUseCount[id].Value = kv.Value;
        }
    }

    // 成就相关
    private void Read_Achievement_Variable()
    {
        string json_str = GetString(Tag_ConditionVariable);

        SetAchievement_VariableFromJson(json_str);
    }

    public static void SetAchievement_VariableFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<string, PropertyCrypt<int>> conditionDict = AchievementManager.Instance.conditionDict_;

        Dictionary<string, int> dict = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(json_str);

        foreach(KeyValuePair<string, int> kv in dict)
        {
            LConsole.Log("AchievementManager.Instance.conditionDict_, key : " + kv.Key);
            // Condition names that AchievementManager no longer defines are skipped instead of
            // added.
            if(!conditionDict.ContainsKey(kv.Key))
            {
                continue;
            }

            // login_count is the one condition restored without raising events; every other
            // condition goes through the Value setter.
            if(kv.Key == "login_count")
            {
                conditionDict[kv.Key].SetValueWithoutEvent(kv.Value);
            }
            else
            {
                conditionDict[kv.Key].Value = kv.Value;
            }

        }
    }


    // 成就相关
    private void Read_Achievement_AchievementFinish()
    {
        string json_str = GetString(Tag_AchievementFinish);

        SetAchievement_Finish(json_str);
    }

    public static void SetAchievement_Finish(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<int, PropertyCrypt<bool>> finishDict = AchievementManager.Instance.achieve_FinishDict_;

        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            // Every saved id must already exist in achieve_FinishDict_; the receive and lock
            // loaders below follow the same rule for their own dictionaries.
            finishDict[id].Value = kv.Value;
        }
    }


    // 成就相关
    private void Read_Achievement_AchievementReceive()
    {
        string json_str = GetString(Tag_AchievementReceive);

        SetAchievementReceive(json_str);
    }

    public static void SetAchievementReceive(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<int, PropertyCrypt<bool>> receiveDict = AchievementManager.Instance.achieve_ReceiveDict_;

        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            receiveDict[id].Value = kv.Value;
        }
    }


    // 成就相关
    private void Read_Achievement_LockFinish()
    {
        string json_str = GetString(Tag_LockFinish);

        SetAchievement_LockFinishFromJson(json_str);
    }

    public static void SetAchievement_LockFinishFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        Dictionary<int, PropertyCrypt<bool>> finishDict = AchievementManager.Instance.lock_FinishDict_;

        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            finishDict[id].Value = kv.Value;
        }
    }


    // 成就相关
    private void Read_Achievement_LockReceive()
    {
        string json_str = GetString(Tag_LockReceive);

        SetAchievement_LockReceiveFromJson(json_str);
    }

    public static void SetAchievement_LockReceiveFromJson(string json_str)
    {
        LConsole.Log("SetAchievement_LockReceiveFromJson - 1");
        if(json_str == string.Empty)
        {
            return;
        }
        LConsole.Log("SetAchievement_LockReceiveFromJson - 2, json_str : " + json_str);

        Dictionary<int, PropertyCrypt<bool>> receiveDict = AchievementManager.Instance.lock_ReceiveDict_;

        Dictionary<string, bool> dict = LitJson.JsonMapper.ToObject<Dictionary<string, bool>>(json_str);

        foreach(KeyValuePair<string, bool> kv in dict)
        {
            int id = ConfigUtil.ToInt32(kv.Key);
            receiveDict[id].Value = kv.Value;
        }
    }

    private void Read_AchievementCondition()
    {
        string json_str = GetString(Tag_AchievementCondition);

        SetAchievementConditionFromJson(json_str);
    }

    public static void SetAchievementConditionFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Expected shape: {"<config id>": {"<condition key>": bool, ..., "IsCompleted": bool}}, as
        // written by GetAchievementConditionStr.
        Dictionary<string, Dictionary<string, bool>> outter = LitJson.JsonMapper.ToObject<Dictionary<string, Dictionary<string, bool>>>(json_str);

        // Loops over the config table rather than the JSON, so saved ids missing from
        // AchievementConfig.dict_ are ignored, and configs with no saved entry keep their state.
        foreach(KeyValuePair<int, AchievementConfig> kv in AchievementConfig.dict_)
        {
            if(outter.ContainsKey(kv.Key.ToString()))
            {
                Dictionary<string, bool> inner_dict = outter[kv.Key.ToString()];
                AchievementConfig acfg = kv.Value;
                foreach(KeyValuePair<string, AchievementCompare> acfg_kv in acfg.conditionDict_)
                {
                    // Conditions missing from the saved inner map keep their current ret_.
                    if(inner_dict.ContainsKey(acfg_kv.Key))
                    {
                        acfg_kv.Value.ret_ = inner_dict[acfg_kv.Key];
                    }
                }

                // Unlike the condition keys, IsCompleted is read without a presence check, so a
                // config entry that lacks it throws KeyNotFoundException.
                acfg.isCompleted_.Value = inner_dict[Tag_IsCompleted];
            }
        }
    }

    private void Read_LockCondition()
    {
        string json_str = GetString(Tag_LockCondition);

        SetLockConditionFromJson(json_str);
    }

    public static void SetLockConditionFromJson(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Same shape and rules as SetAchievementConditionFromJson, applied to LockConfig.dict_.
        Dictionary<string, Dictionary<string, bool>> outter = LitJson.JsonMapper.ToObject<Dictionary<string, Dictionary<string, bool>>>(json_str);

        foreach(KeyValuePair<int, LockConfig> kv in LockConfig.dict_)
        {
            if(outter.ContainsKey(kv.Key.ToString()))
            {
                Dictionary<string, bool> inner_dict = outter[kv.Key.ToString()];
                LockConfig acfg = kv.Value;
                foreach(KeyValuePair<string, AchievementCompare> acfg_kv in acfg.conditionDict_)
                {
                    if(inner_dict.ContainsKey(acfg_kv.Key))
                    {
                        acfg_kv.Value.ret_ = inner_dict[acfg_kv.Key];
                    }
                }

                // IsCompleted must be present for every saved lock entry.
                acfg.isCompleted_.Value = inner_dict[Tag_IsCompleted];
            }
        }
    }

    // 读取到达某个亲密度等级的次数
    private void Read_HeartLevelTurn()
    {
        string json_str = GetString(Tag_HeartLevelTurn);

        SetHeartLevelTurn(json_str);
    }

    public static void SetHeartLevelTurn(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // Keys and values are both stored as strings and converted here. Example: {"3":"2"} sets
        // turnDict_[3] = 2, overwriting any existing count.
        Dictionary<string, string> dict = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(json_str);

        foreach(KeyValuePair<string, string> kv in dict)
        {
            LevelTurnManager.Instance.turnDict_[ConfigUtil.ToInt32(kv.Key)] = ConfigUtil.ToInt32(kv.Value);
        }
    }

    // 读取当前的服装状态
    private void Read_CurrentClothing()
    {
        string json_str = GetString(Tag_CurrentClothing);

        SetCurrentClothing(json_str);
    }

    public static void SetCurrentClothing(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // The value is a ClothingChangeConfig id written by GetCurrentClothingStr. int.Parse
        // throws on non-numeric text, and the dictionary lookup throws if the id is absent.
        int intValue = int.Parse(json_str);

        ClothingChangeConfig newConfig = ClothingChangeConfig.dict_[intValue];
        Player.Instance.clothingConfig_ = newConfig;
    }

    public void Read_Volume()
    {
        string json_str = GetString(Tag_VolumeSet);

        if(json_str == string.Empty)
        {
            LConsole.Log("音量没有存档，所以不设置");
            return;
        }

        SetVolume(json_str);
    }

    public static void SetVolume(string json_str)
    {
        if(json_str == string.Empty)
        {
            return;
        }

        // The map holds the three volumes as strings under the VolumeSet_* tags. All three keys
        // are required, and float.Parse uses the current culture, as does the ToString call in
        // GetVolumeStr.
        Dictionary<string, string> dict = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(json_str);

        float effect_volume = float.Parse(dict[Tag_VolumeSet_Effect]);
        float music_volume = float.Parse(dict[Tag_VolumeSet_Music]);
        float voice_volume = float.Parse(dict[Tag_VolumeSet_Voice]);

        Player.Instance.audioEffectVolume_ = effect_volume;
        Player.Instance.audioMusicVolume_ = music_volume;
        Player.Instance.audioVoiceVolume_ = voice_volume;
    }


    public void Read_CurrentPeachTreeLevel()
    {
        string str = GetString(Tag_PeachTreeCurrentLevel);

        Set_CurrentPeachTreeLevel(str);
    }

    public void Set_CurrentPeachTreeLevel(string str)
    {
        if(str == string.Empty)
        {
            // An empty value is reported through LogError and the level is left unchanged.
            LConsole.LogError("桃花树存档，字符串为空");
            return;
        }

        int value = ConfigUtil.ToInt32(str);
        Player.Instance.currentPeachTreeLevel_.Value = value;
    }


    public void Read_PeachTreeWateringCount()
    {
        string str = GetString(Tag_PeachTreeWateringCount);

        Set_PeachTreeWateringCount(str);
    }

    public void Set_PeachTreeWateringCount(string str)
    {
        // There is no empty-string guard here, so whatever ConfigUtil.ToInt32 returns for an empty
        // string is assigned.
        int value = ConfigUtil.ToInt32(str);
        Player.Instance.peachTreeWateringCount_.Value = value;
    }

    public void Read_MoneyTree()
    {
        // Money tree data sits under plain, unprefixed keys written directly to SecurityPrefs, so
        // it skips the role-name check done by GetString.
        string fruitStr = SecurityPrefs.GetString(Tag_MoneyTreeFruitInfo, string.Empty);
        LConsole.Log("read fruitStr : " + fruitStr);
        if(fruitStr != string.Empty)
        {
            // Format "id;id;..." with one entry per slot in slot order, where "0" marks a slot
            // that was empty on save. Example: "5;0;12" gives slot 0 id 5, slot 1 id 0, slot 2 id
            // 12.
            string[] arr = fruitStr.Split(new char[]{';'});

            for(int i = 0; i < arr.Length; ++ i)
            {
                int value = int.Parse(arr[i]);

                Player.Instance.moneyTree_.SetFruitIdFromSlot(i, value);
            }
        }

        string stateStr = SecurityPrefs.GetString(Tag_MoneyTreeState, string.Empty);
        LConsole.Log("read stateStr : " + stateStr);
        if(stateStr != string.Empty)
        {
            int value = int.Parse(stateStr);
            Player.Instance.moneyTree_.fruitState_.Value = value;
        }

        // 50 is passed as the default to GetInt for when the key has never been written.
        Player.Instance.moneyTree_.accMoney_ = SecurityPrefs.GetInt(Tag_MoneyTreeAccMoney, 50);

        // The list is cleared first, so after loading it holds exactly the saved ids, or nothing
        // if the key is empty.
        Player.Instance.moneyTree_.cultureFruitIdList_.Clear();
        string cultureIdList_Str = SecurityPrefs.GetString(Tag_MoneyTreeCultureIdList, string.Empty);
        if(cultureIdList_Str != string.Empty)
        {
            string[] arr = cultureIdList_Str.Split(new char[]{';'});
            for(int i = 0; i < arr.Length; ++ i)
            {
                Player.Instance.moneyTree_.cultureFruitIdList_.Add(arr[i]);
            }
        }

        // Each time is overwritten only when a stored string exists; otherwise the current value
        // stays.
        string resultStartTime_Str = SecurityPrefs.GetString(Tag_MoneyTreeResultStartTime, string.Empty);
        if(resultStartTime_Str != string.Empty)
        {
            Player.Instance.moneyTree_.resultStartTime_ = ConvertStringToDateTime(resultStartTime_Str);
        }

        string resultEndTime_Str = SecurityPrefs.GetString(Tag_MoneyTreeResultEndTime, string.Empty);
        if(resultEndTime_Str != string.Empty)
        {
            Player.Instance.moneyTree_.resultEndTime_ = ConvertStringToDateTime(resultEndTime_Str);
        }
    }


    private static SaveManager instance_ = null;

    /// <summary>
    /// Tag names serve as key suffixes. SetString and GetString store them as "&lt;role
    /// name&gt;:&lt;tag&gt;", while the money tree, last save time, GoldValue_Url and consume-panel
    /// keys are used directly with SecurityPrefs.
    /// </summary>
    public const string Tag_IsFirstTimePlayLuckyRoll = "IsFirstTimePlayLuckyRoll";
    public const string Tag_HeartValueEachLevel = "HeartValueEachLevel";
    public const string Tag_HeartValueEachLevel_Extra = "HeartValueEachLevel_Extra";
    public const string Tag_HeartLevel = "HeartLevel";
    public const string Tag_HungeryValue = "HungeryValue";
    public const string Tag_HealthValue = "HealthValue";
    public const string Tag_MoodValue = "MoodValue";
    public const string Tag_ActionValue = "ActionValue";
    public const string Tag_GoldValue = "GoldValue";
    public const string Tag_GoldValue_Url = "GoldValue_Url";
    public const string Tag_DiamondValue = "DiamondValue";
    public const string Tag_HelpSave = "HelpSave";

    public const string Tag_Clothing = "Clothing";

    public const string Tag_SmallGameScore = "SmallGameScore";

    public const string Tag_ItemUseCount = "ItemUseCount";

    public const string Tag_ConditionVariable = "ConditionVariable";
    public const string Tag_AchievementFinish = "AchievementFinish";
    public const string Tag_AchievementReceive = "AchievementReceive";

    public const string Tag_LockFinish = "LockFinish";
    public const string Tag_LockReceive = "LockReceive";

    public const string Tag_AchievementCondition = "AchievementCondition";
    public const string Tag_LockCondition = "LockCondition";
    public const string Tag_IsCompleted = "IsCompleted";

    public const string Tag_RankingRoleName = "RankingRoleName";

    public const string Tag_LastSaveTime = "LastSaveTime";

    public const string Tag_FirstPayDiscount = "FirstPayDiscount";

    public const string Tag_LevelUpHasActiveGAme = "LevelUpHasActiveGAme";

    public const string Tag_LoveGirlShouldUpdateApk = "LoveGirlShouldUpdateApk";
    public const string Tag_LoveGirlUpdateApkUrl = "LoveGirlUpdateApkUrl";

    public const string Tag_IsVolumeMute = "VolumeMute";

    public const string Tag_HeartLevelTurn = "HeartLevelTurn";

    public const string Tag_CurrentClothing = "CurrentClothing";

    public const string Tag_VolumeSet = "VolumeSet";
    public const string Tag_VolumeSet_Effect = "VolumeSet_Effect";
    public const string Tag_VolumeSet_Music = "VolumeSet_Music";
    public const string Tag_VolumeSet_Voice = "VolumeSet_Voice";

    public const string Tag_LastEnter_StartGameScene_Time = "LastEnter_StartGameScene_Time";

    public const string Tag_ShouldShowConsumeActiveGamePanel = "ShouldShowConsumeActiveGamePanel";

    public const string Tag_PeachTreeCurrentLevel = "PeachTreeCurrentLevel";
    public const string Tag_PeachTreeCurrent_LastTimeGiveWatering = "PeachTreeCurrent_LastTimeGiveWatering";
    public const string Tag_PeachTreeWateringCount = "PeachTreeWateringCount";

    public const string Tag_MoneyTreeResultStartTime = "MoneyTreeResultStartTime";
    public const string Tag_MoneyTreeResultEndTime = "MoneyTreeResultEndTime";
    public const string Tag_MoneyTreeFruitInfo = "MoneyTreeFruitInfo";
    public const string Tag_MoneyTreeState = "MoneyTreeState";
    public const string Tag_MoneyTreeAccMoney = "MoneyTreeAccMoney";
    public const string Tag_MoneyTreeCultureIdList = "MoneyTreeCultureIdList";

    public const string Tag_ZipDownLoadState = "ZipDownLoadState";
    public const int ZipState_NotDownLoad = 0;
    public const int ZipState_AlreadyDownLoad = 1;
    public const int ZipState_AlreadyUnZip = 2;
    public const int ZipState_DownLoading = 3;
    public const int ZipState_UnZiping = 4;
    public const int ZipState_WaitingInQueueForDownLoad = 5;

    public const int ZipState_Failed = 7;

    public const int ZipState_Paused = 6;

    public const string Tag_PakDownLoadingQueue = "PakDownLoadingQueue";
    public const string Tag_PakWaitForDownLoadQueue = "PakWaitForDownLoadQueue";

    public const string Tag_LastLoginTime = "";

    public const string Tag_IsConsumeActiveFinish = "IsConsumeActiveFinish";

    public const string Tag_StatisticEvent_LoginCount = "StatisticEvent_LoginCount";

    public const string Tag_HeartLevelCount = "HeartLevelCount";


    /*
     * 开始存储
    */
    public void Save()
    {
        // Order matters here: all values are staged by SaveGirl, then SecurityPrefs.Save is
        // called, and only after that does the callback run.
        LConsole.Log("开始保存");
        SaveGirl();

        SecurityPrefs.Save();

        LConsole.Log("结束保存");

        // 保存完成的回调只调用一次
        OnSaveFinishDelegate onSaveFinish = onSaveFinishFunc_;
        // The field is cleared before invoking, so a callback that registers a new handler keeps
        // it for the next save instead of losing it.
        onSaveFinishFunc_ = null;
        if (onSaveFinish != null)
        {
            onSaveFinish();
        }
    }

    private void SaveGirl()
    {
        // These two writes are what Open checks: the last-role key points at this role name, and
        // the role name key holds the current device identifier.
        SecurityPrefs.SetString(lastRoleNameKey_.Value, Player.Instance.roleName_.Value);
        SecurityPrefs.SetString(Player.Instance.roleName_.Value, GetSafeIdentifier());

        // 存储游戏世界时间。
        Save_GameTime();

        // 存储新手指引。
        Save_Help();

        // 存储属性相关。
        Save_Property();

        // 存储服装的拥有情况。
        Save_Clothing();

        // 存储小游戏的分数。
        Save_SmallGameScore();

        // 存储物品使用次数。
        Save_ItemUseCount();

        // 存储成就。
        Save_Achievement();

        // 存储每个成就的具体情况。
        Save_AchievementCondition();

        // 存储每个解锁的具体情况。
        Save_LockCondition();

        // 存储到达某个亲密度等级多少次
        Save_HeartLevelTurn();

        // 存储当前服装状态
        Save_CurrentClothing();

        // 存储音量
        Save_Volume();

        // 存储桃花树当前级别
        Save_CurrentPeachTreeLevel();

        // 存储桃花树限定时间内浇水次数
        Save_PeachTreeWateringCount();

        // Ranking name is written last, through SetString like the other per-role fields.
        Save_MoneyTree();

        // 存储排行相关

        SetString(Tag_RankingRoleName, Player.Instance.rankingRoleName_);

        hasSaveCurrentTime_ = true;
    }

    /// <summary>
    /// Returns true whenever help event id 1 is missing or not finished, whatever the player flag
    /// says; only once that event is finished does the stored flag decide. Example:
    /// eventFinishDict_ with no key 1 gives true.
    /// </summary>
    public static bool GetIsFirstTimePlayLuckyRoll()
    {
        bool result = true;

        if(!HelpManager.Instance.eventFinishDict_.ContainsKey(1) ||
            !HelpManager.Instance.eventFinishDict_[1])
        {
            result = true;
        }
        else
        {
            result = Player.Instance.isFirstTimePlayLuckyRoll_.Value;
        }

        return result;
    }

    // 存储属性相关。
    private void Save_Property()
    {
        // The value is written as bool.ToString(), i.e. "True" or "False", and read back through
        // ConfigUtil.ToBool.
        SetString(Tag_IsFirstTimePlayLuckyRoll, GetIsFirstTimePlayLuckyRoll().ToString());

        string heart_value = Player.Instance.heartValueEachLevel_.Value.ToString();
        // Format "F2" keeps two decimals; SetHeartValueEachLevel_Extra_FromJson parses this
        // string.
        string heart_value_extra_str = Player.Instance.heartValueEachLevel_Extra_.Value.ToString("F2");

        LConsole.Log("保存存档 - heart value ： " + heart_value);
        LConsole.Log("保存存档 - heart_value_extra_str ： " + heart_value_extra_str);

        SetString(Tag_HeartValueEachLevel, heart_value);
        SetString(Tag_HeartValueEachLevel_Extra, heart_value_extra_str);

        // 存储亲密度等级。
        SetString(Tag_HeartLevel, Player.Instance.heartLevel_.Value.ToString());
        // 存储饱食值。
        SetString(Tag_HungeryValue, Player.Instance.hungeryValue_.Value.ToString());
        // 存储健康值。
        SetString(Tag_HealthValue, Player.Instance.healthValue_.Value.ToString());
        // 存储心情值。
        SetString(Tag_MoodValue, Player.Instance.moodValue_.Value.ToString());
        // 存储行动力。
        SetString(Tag_ActionValue, Player.Instance.actionValue_.Value.ToString());

        SetString(Tag_GoldValue, Player.Instance.goldValue_.Value.ToString());

        // A second, plain copy of gold goes under an unprefixed key that is not read back in this
        // class.
        SecurityPrefs.SetString(Tag_GoldValue_Url, Player.Instance.goldValue_.Value.ToString());

        SetString(Tag_DiamondValue, Player.Instance.diamondValue_.Value.ToString());
    }

    private void Save_GameTime()
    {
        // Written under the literal key "game_time", which Read_GameTime must match.
        SetString("game_time", GameTimeManager.Instance.time_.Value.ToString());
    }

    // 存储新手指引。
    private void Save_Help()
    {
        // LitJson writes the int keys as JSON strings, which is why SetHelpFromJson converts keys
        // back with ToInt32.
        string json_str = LitJson.JsonMapper.ToJson(HelpManager.Instance.eventFinishDict_);
        LConsole.Log("新手指引存档 ： " + json_str);

        SetString(Tag_HelpSave, json_str);
    }

    // 存储服装的拥有情况。
    private void Save_Clothing()
    {
        string json_str = GetClothingStr();

        LConsole.Log("服装 ： " + json_str);

        SetString(Tag_Clothing, json_str);
    }

    /// <summary>
    /// Copies each PropertyCrypt's current value into a plain dictionary so LitJson serializes
    /// bools rather than the wrapper objects. Example: {1: true, 2: false} becomes
    /// {"1":true,"2":false}. The score, item count, achievement and lock builders below use the
    /// same copy pattern.
    /// </summary>
    public static string GetClothingStr()
    {
        Dictionary<int, PropertyCrypt<bool>> clothingBuyMap = Player.Instance.clothingBuyMap_;

        Dictionary<int, bool> dict = new Dictionary<int, bool>();
        foreach(KeyValuePair<int, PropertyCrypt<bool>> kv in clothingBuyMap)
        {
            dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(dict);
    }

    private void Save_SmallGameScore()
    {
        string str = GetSmallGameScoreStr();

        LConsole.Log("小游戏分数 ： " + str);

        SetString(Tag_SmallGameScore, str);
    }

    public static string GetSmallGameScoreStr()
    {
        Dictionary<int, PropertyCrypt<int>> smallGameScore = Player.Instance.smallGameScore_;

        Dictionary<int, int> dict = new Dictionary<int, int>();
        foreach(KeyValuePair<int, PropertyCrypt<int>> kv in smallGameScore)
        {
            dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(dict);
    }


    private void Save_ItemUseCount()
    {
        string str = GetItemUseCountStr();

        LConsole.Log("物品使用次数 ： " + str);

        SetString(Tag_ItemUseCount, str);
    }

    public static string GetItemUseCountStr()
    {
        Dictionary<int, PropertyCrypt<int>> dict = Player.Instance.itemUseCountDict_;

        Dictionary<int, int> json_dict = new Dictionary<int, int>();
        foreach(KeyValuePair<int, PropertyCrypt<int>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    // 存储成就相关。
    private void Save_Achievement()
    {
        string condition_str = GetRealConditionStr();
        LConsole.Log("成就变量 ： " + condition_str);

        SetString(Tag_ConditionVariable, condition_str);


        string achieve_finish_str = GetRealAchieveFinishStr();
        LConsole.Log("成就完成 ： " + achieve_finish_str);

        SetString(Tag_AchievementFinish, achieve_finish_str);


        string achieve_recieve_str = GetRealAchieveRecieveStr();
        LConsole.Log("成就领取 ： " + achieve_recieve_str);

        SetString(Tag_AchievementReceive, achieve_recieve_str);


        string lock_finish_str = GetRealLockFinishStr();
        LConsole.Log("解锁完成 ： " + lock_finish_str);

        SetString(Tag_LockFinish, lock_finish_str);

        string lock_receive_str = GetRealLockReceiveStr();
        LConsole.Log("解锁领取 : " + lock_receive_str);

        SetString(Tag_LockReceive, lock_receive_str);

    }

    /// <summary>
    /// Keys are condition names, so the result is a string-keyed JSON object that
    /// SetAchievement_VariableFromJson reads back.
    /// </summary>
    public static string GetRealConditionStr()
    {
        Dictionary<string, PropertyCrypt<int>> dict = AchievementManager.Instance.conditionDict_;

        Dictionary<string, int> json_dict = new Dictionary<string, int>();

        foreach(KeyValuePair<string, PropertyCrypt<int>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    public static string GetRealAchieveFinishStr()
    {
        Dictionary<int, PropertyCrypt<bool>> dict = AchievementManager.Instance.achieve_FinishDict_;

        Dictionary<int, bool> json_dict = new Dictionary<int, bool>();
        foreach(KeyValuePair<int, PropertyCrypt<bool>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    public static string GetRealAchieveRecieveStr()
    {
        Dictionary<int, PropertyCrypt<bool>> dict = AchievementManager.Instance.achieve_ReceiveDict_;

        Dictionary<int, bool> json_dict = new Dictionary<int, bool>();
        foreach(KeyValuePair<int, PropertyCrypt<bool>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    public static string GetRealLockFinishStr()
    {
        Dictionary<int, PropertyCrypt<bool>> dict = AchievementManager.Instance.lock_FinishDict_;

        Dictionary<int, bool> json_dict = new Dictionary<int, bool>();
        foreach(KeyValuePair<int, PropertyCrypt<bool>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    public static string GetRealLockReceiveStr()
    {
        Dictionary<int, PropertyCrypt<bool>> dict = AchievementManager.Instance.lock_ReceiveDict_;

        Dictionary<int, bool> json_dict = new Dictionary<int, bool>();
        foreach(KeyValuePair<int, PropertyCrypt<bool>> kv in dict)
        {
            json_dict[kv.Key] = kv.Value.Value;
        }

        return LitJson.JsonMapper.ToJson(json_dict);
    }

    private void Save_AchievementCondition()
    {
        string str = GetAchievementConditionStr();

        LConsole.Log("成就的具体完成情况 ： " + str);

        SetString(Tag_AchievementCondition, str);
    }

    public static string GetAchievementConditionStr()
    {
        // Builds one inner map per config id in AchievementConfig.dict_, holding each condition's
        // ret_ plus the IsCompleted flag that the loader requires.
        Dictionary<int, Dictionary<string, bool>> outter = new Dictionary<int, Dictionary<string, bool>>();

        foreach(KeyValuePair<int, AchievementConfig> kv in AchievementConfig.dict_)
        {
            Dictionary<string, bool> inner = new Dictionary<string, bool>();

            outter[kv.Key] = inner;

            AchievementConfig acfg = kv.Value;

            foreach(KeyValuePair<string, AchievementCompare> acfg_kv in acfg.conditionDict_)
            {
                inner[acfg_kv.Key] = acfg_kv.Value.ret_;
            }

            inner[Tag_IsCompleted] = acfg.isCompleted_.Value;

        }

        return LitJson.JsonMapper.ToJson(outter);
    }

    private void Save_LockCondition()
    {
        string str = GetLockConditionStr();

        LConsole.Log("解锁的具体完成情况 : " + str);

        SetString(Tag_LockCondition, str);
    }


    public static string GetLockConditionStr()
    {
        // Same layout as GetAchievementConditionStr, built from LockConfig.dict_.
        Dictionary<int, Dictionary<string, bool>> outter = new Dictionary<int, Dictionary<string, bool>>();

        foreach(KeyValuePair<int, LockConfig> kv in LockConfig.dict_)
        {
            Dictionary<string, bool> inner = new Dictionary<string, bool>();

            outter[kv.Key] = inner;

            LockConfig acfg = kv.Value;

            foreach(KeyValuePair<string, AchievementCompare> acfg_kv in acfg.conditionDict_)
            {
                inner[acfg_kv.Key] = acfg_kv.Value.ret_;
            }

            inner[Tag_IsCompleted] = acfg.isCompleted_.Value;
        }

        return LitJson.JsonMapper.ToJson(outter);
    }

    private void Save_HeartLevelTurn()
    {
        string str = GetHeartLevelTurnStr();

        LConsole.Log("到达某个亲密度等级的次数 ： " + str);

        SetString(Tag_HeartLevelTurn, str);
    }

    public static string GetHeartLevelTurnStr()
    {
        // Both keys and values are turned into strings, matching the string map SetHeartLevelTurn
        // parses.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach(KeyValuePair<int, int> kv in LevelTurnManager.Instance.turnDict_)
        {
            dict[kv.Key.ToString()] = kv.Value.ToString();
        }

        return LitJson.JsonMapper.ToJson(dict);
    }

    private void Save_CurrentClothing()
    {
        string str = GetCurrentClothingStr();

        SetString(Tag_CurrentClothing, str);
    }

    public static string GetCurrentClothingStr()
    {
        // Only the config id is saved; SetCurrentClothing resolves it through
        // ClothingChangeConfig.dict_.
        return Player.Instance.clothingConfig_.id_.Value.ToString();
    }

    private void Save_Volume()
    {
        string json_str = GetVolumeStr();

        SetString(Tag_VolumeSet, json_str);
    }

    public static string GetVolumeStr()
    {
        // Each volume is stored as a culture-formatted string under its own tag inside one JSON
        // object.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict[Tag_VolumeSet_Effect] = Player.Instance.audioEffectVolume_.ToString();
        dict[Tag_VolumeSet_Music] = Player.Instance.audioMusicVolume_.ToString();
        dict[Tag_VolumeSet_Voice] = Player.Instance.audioVoiceVolume_.ToString();

        return LitJson.JsonMapper.ToJson(dict);
    }


    private void Save_CurrentPeachTreeLevel()
    {
        string str = GetCurrentPeachTreeLevelStr();

        SetString(Tag_PeachTreeCurrentLevel, str);
    }

    public static string GetCurrentPeachTreeLevelStr()
    {
        return Player.Instance.currentPeachTreeLevel_.Value.ToString();
    }


    private void Save_PeachTreeWateringCount()
    {
        string str = GetPeachTreeWateringCountStr();

        SetString(Tag_PeachTreeWateringCount, str);
    }

    public static string GetPeachTreeWateringCountStr()
    {
        return Player.Instance.peachTreeWateringCount_.Value.ToString();
    }

    /// <summary>
    /// Reads a role-prefixed value through GetString; no method in this class writes this tag.
    /// </summary>
    public static string GetPeachTreeGiveWateringTimeStr()
    {
        return GetString(Tag_PeachTreeCurrent_LastTimeGiveWatering);
    }

    private void Save_MoneyTree()
    {
        // Joins slot fruit ids with ";" and no trailing separator, writing "0" for an empty slot.
        // Example: three slots holding ids 5, nothing, 12 give "5;0;12", which Read_MoneyTree
        // splits back by index.
        string fruitStr = string.Empty;
        MoneyTree moneyTree = Player.Instance.moneyTree_;
        for(int i = 0; i < moneyTree.GetSlotLength(); ++ i)
        {
            MoneyTreeFruit fruit = moneyTree.GetFruitFromSlot(i);

            if(fruit == null)
            {
                fruitStr += "0";
            }
            else
            {
                fruitStr += fruit.moneyTreeId_.ToString();
            }

            if(i != moneyTree.GetSlotLength() - 1)
            {
                fruitStr += ";";
            }
        }
        SecurityPrefs.SetString(Tag_MoneyTreeFruitInfo, fruitStr);

        string stateStr = moneyTree.fruitState_.Value.ToString();
        SecurityPrefs.SetString(Tag_MoneyTreeState, stateStr);

        SecurityPrefs.SetInt(Tag_MoneyTreeAccMoney, Player.Instance.moneyTree_.accMoney_);

        // An empty list produces "", which Read_MoneyTree treats as no ids.
        string cultureIdStr = string.Empty;
        List<string> cultureFruitIdList = Player.Instance.moneyTree_.cultureFruitIdList_;
        for(int i = 0; i < cultureFruitIdList.Count; ++ i)
        {
            cultureIdStr += cultureFruitIdList[i];
            if(i != cultureFruitIdList.Count - 1)
            {
                cultureIdStr += ";";
            }
        }
        SecurityPrefs.SetString(Tag_MoneyTreeCultureIdList, cultureIdStr);

        // Both times are always written, default values included, using the ToBinary string form.
        string resultStartTime_Str = ConvertDateTimeToString(Player.Instance.moneyTree_.resultStartTime_);
        SecurityPrefs.SetString(Tag_MoneyTreeResultStartTime, resultStartTime_Str);
        string resultEndTime_Str = ConvertDateTimeToString(Player.Instance.moneyTree_.resultEndTime_);
        SecurityPrefs.SetString(Tag_MoneyTreeResultEndTime, resultEndTime_Str);
    }


    public static void SetString(string key, string value)
    {
        // The stored value carries the role name as a prefix for GetString to check. Example: role
        // "r1", key "HeartLevel", value "3" is stored under "r1:HeartLevel" as "r1#-#-#-3".
        string str = Player.Instance.roleName_.Value + splitStr_ + value;
        LConsole.Log("SetString : " + str);

        SecurityPrefs.SetString(Player.Instance.roleName_.Value + ":" + key, str);
    }

    /// <summary>
    /// Values must not contain this separator: GetString splits on every occurrence and returns
    /// only the part after the first one.
    /// </summary>
    public const string splitStr_ = "#-#-#-";

    public static string GetString(string key)
    {
        // A missing key returns string.Empty, which every loader treats as "no saved value".
        string str = SecurityPrefs.GetString(Player.Instance.roleName_.Value + ":" + key, string.Empty);

        if(str == string.Empty)
        {
            return string.Empty;
        }

        // 存取的时候加上角色名的校验。
        string[] arr = str.Split(new string[]{splitStr_}, System.StringSplitOptions.None);
        string first = arr[0];
        // If the prefix does not match the current role, Quit is called and execution still goes
        // on to return the second part.
        if(first != Player.Instance.roleName_.Value)
        {
            LConsole.Log("存档校验错误，怀疑是作弊，游戏退出");
            StatisticEvent_SmallGameUtil.Quit();
        }
        return arr[1];
    }

    public static string GetSafeIdentifier()
    {
        // Unity's SystemInfo.deviceUniqueIdentifier ties the save to this device, so Open rejects
        // a save whose stored identifier differs.
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void DeleteAll()
    {
        // Removes every key, including the unprefixed ones and other roles' data, then flushes at
        // once.
        SecurityPrefs.DeleteAll();

        SecurityPrefs.Save();
    }

    public static void SetShouldShowConsumeActiveGame()
    {
        // Written and flushed immediately instead of waiting for the next Save; the method below
        // stores 0 the same way.
        SecurityPrefs.SetInt(Tag_ShouldShowConsumeActiveGamePanel, 1);
        SecurityPrefs.Save();
    }

    public static void SetShouldNotShowConsumeActiveGame()
    {
        SecurityPrefs.SetInt(Tag_ShouldShowConsumeActiveGamePanel, 0);
        SecurityPrefs.Save();
    }
}
