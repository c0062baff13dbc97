/*
 * Builds the save payload by copying the player's stats, the game clock, help progress and many
 * strings made by SaveManager into one flat string-to-string dictionary, then writes it out with
 * LitJson. Every value is turned into a string first. Nested data such as the help dictionary
 * therefore ends up as JSON text stored inside a string of the outer object, and reading it back
 * takes a second parse.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public class SaveToJson
{
  public SaveToJson()
  {
  }

  public static string GetSaveJsonString()
  {
    /********************* roleName ,gold, diamond******************************/
    //角色名字,
    var jsonDict = new Dictionary<string, string>();
    // The key is not fixed: it is read from SaveManager.Instance.lastRoleNameKey_. The role name's
    // entry is therefore keyed by that value, and if the value matches any fixed key below, the
    // later assignment overwrites the role name.
    jsonDict[SaveManager.Instance.lastRoleNameKey_.Value] = Player.Instance.roleName_.Value;

    // Game time in seconds, written with the default double formatting.
    jsonDict["game_time"] = GameTimeManager.Instance.time_.Value.ToString();

    // Serialized on its own and stored as a string value, so the help data is JSON inside JSON.
    string helpStr = JsonMapper.ToJson(HelpManager.Instance.eventFinishDict_);
    jsonDict["HelpSave"] = helpStr;

    jsonDict["IsFirstTimePlayLuckyRoll"] = SaveManager.GetIsFirstTimePlayLuckyRoll().ToString();
    jsonDict["HeartValueEachLevel"] = Player.Instance.heartValueEachLevel_.Value.ToString();
    // "F2" rounds to two decimals, so 1.256 becomes "1.26". Like ToString in general, it uses the
    // current culture's decimal separator.
    jsonDict["HeartValueEachLevel_Extra"] = Player.Instance.heartValueEachLevel_Extra_.Value.ToString("F2");

    jsonDict["HeartLevel"] = Player.Instance.heartLevel_.Value.ToString();

    jsonDict["HungeryValue"] = Player.Instance.hungeryValue_.Value.ToString();
    jsonDict["HealthValue"] = Player.Instance.healthValue_.Value.ToString();
    jsonDict["MoodValue"] = Player.Instance.moodValue_.Value.ToString();
    jsonDict["ActionValue"] = Player.Instance.actionValue_.Value.ToString();


    jsonDict["GoldValue"] = Player.Instance.goldValue_.Value.ToString();
    // Holds the same gold value as GoldValue, so the two entries are always equal when saved.
    jsonDict["GoldValue_Url"] = Player.Instance.goldValue_.Value.ToString();

    jsonDict["DiamondValue"] = Player.Instance.diamondValue_.Value.ToString();

    //装饰物
    jsonDict["Clothing"] = SaveManager.GetClothingStr();
    //小游戏数值
    jsonDict["SmallGameScore"] = SaveManager.GetSmallGameScoreStr();
    //物品使用次数
    jsonDict["ItemUseCount"] = SaveManager.GetItemUseCountStr();

    /***************************成就锁****************************/
    string conditionStr = SaveManager.GetRealConditionStr();
    jsonDict["ConditionVariable"] = conditionStr;

    //已完成的成就
    string aStr = SaveManager.GetRealAchieveFinishStr();
    jsonDict["AchievementFinish"] = aStr;
    //已领取的成就
    string raStr = SaveManager.GetRealAchieveRecieveStr();
    jsonDict["AchievementReceive"] = raStr;
    //完成的锁
    string lStr = SaveManager.GetRealLockFinishStr();
    jsonDict["LockFinish"] = lStr;
    //已领取的锁奖励
    string rlStr = SaveManager.GetRealLockReceiveStr();
    jsonDict["LockReceive"] = rlStr;

    //每一个成就的达成条件，Actions
    string aConditionStr = SaveManager.GetAchievementConditionStr();
    jsonDict["AchievementCondition"] = aConditionStr;

    //每一个锁的达成条件
    string lcStr = SaveManager.GetLockConditionStr();
    jsonDict["LockCondition"] = lcStr;

    //推女郎等级周期
    string lStepStr = SaveManager.GetHeartLevelTurnStr();
    jsonDict["HeartLevelTurn"] = lStepStr;

    //当前的装饰
    string currentClothingStr = SaveManager.GetCurrentClothingStr();
    jsonDict["CurrentClothing"] = currentClothingStr;

    //设置的声音音量
    string volumeStr = SaveManager.GetVolumeStr();
    jsonDict["VolumeSet"] = volumeStr;

    // Assigned without .Value, unlike the other Player entries here.
    jsonDict["RankingRoleName"] = Player.Instance.rankingRoleName_;

    string peachCurrentLevelStr = SaveManager.GetCurrentPeachTreeLevelStr();
    jsonDict["PeachTreeCurrentLevel"] = peachCurrentLevelStr;

    string peachTreeWateringCount = SaveManager.GetPeachTreeWateringCountStr();
    jsonDict["PeachTreeWateringCount"] = peachTreeWateringCount;

    //每天赠送浇水次数时间
    string peachTreeGiveWateringTimeStr = SaveManager.GetPeachTreeGiveWateringTimeStr();
    jsonDict["PeachTreeCurrent_LastTimeGiveWatering"] = peachTreeGiveWateringTimeStr;


    // The result is one JSON object, and every value in it is a string.
    return JsonMapper.ToJson(jsonDict);
  }

  public static byte[] CompressString(string jsonStr)
  {
    return null;
  }
}
