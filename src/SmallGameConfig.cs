/*
 * Loads a tab-separated table of small games into a static dictionary keyed by id. Each row after
 * the header supplies a scene name, display texts, five award amounts and a name used for
 * statistic events.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： SmallGameConfig
public class SmallGameConfig
{
    public int id_;
    public string sceneName;
    public string name_;
    public string icon_;
    public string desc_;
    public int awardHeart_;
    public int awardHunger_;
    public int awardHealth_;
    public int awardMood_;
    public int awardGold_;
    public string statisticEvent_GameName_;

    public const string ConfigFileName = "SmallGameConfig";

    public static Dictionary<int, SmallGameConfig> dict_ = new Dictionary<int, SmallGameConfig>();

    public static void Load()
    {
        ClearAll();

        string configText = ConfigUtil.GetConfigText(ConfigFileName);

        System.IO.StringReader reader = new System.IO.StringReader(configText);

        string headerLine = reader.ReadLine();

        string line = reader.ReadLine();
        while ( line != null )
        {
            // Each row needs at least eleven tab-separated fields in the order assigned below;
            // fewer fields throw IndexOutOfRangeException.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            SmallGameConfig data = new SmallGameConfig();

            // No row is skipped for an id of 0, so a row whose id converts to 0 is stored under
            // key 0.
            subStrArrayIndex++; data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.sceneName = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.name_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.icon_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.desc_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.awardHeart_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            
            subStrArrayIndex++; data.awardHunger_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.awardHealth_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.awardMood_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.awardGold_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.statisticEvent_GameName_ = subStrArray[subStrArrayIndex];

            // A repeated id replaces the earlier row.
            dict_[data.id_] = data;

            line = reader.ReadLine();
        }
    }

    /// <summary>
    /// Load calls this first, so reloading never mixes rows from an earlier read.
    /// </summary>
    public static void ClearAll()
    {
        dict_.Clear();
    }
}
