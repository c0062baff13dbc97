/*
 * Loads a tab-separated table of talk rows, each with a chat type, heart and mood awards, a body,
 * an answer and an audio name. Load stores each row by id and then calls CreateTypeDict, which
 * groups the ids by enumChatType_ into typeDict_. Unlike the girl-side table, the audio name is
 * read directly from its own column.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： Talk_ManActive_Config
public class Talk_ManActive_Config
{
    public int id_;
    public string chatType_;
    public int enumChatType_;
    public int awardHeart_;
    public int awardMood_;
    public string body_;
    public string ans_;
    public string audioName_;

    public const string ConfigFileName = "Talk_ManActive_Config";

    public static Dictionary<int, Talk_ManActive_Config> dict_ = new Dictionary<int, Talk_ManActive_Config>();
    /// <summary>
    /// Maps enumChatType_ to the ids of that type, in dict_ enumeration order.
    /// </summary>
    public static Dictionary<int, List<int>> typeDict_ = new Dictionary<int, List<int>>();    

    private static PropertyCrypt<int> currentGirlIndex_ = new PropertyCrypt<int>( 1 );

    private static void CreateTypeDict()
    {
        foreach (var item in dict_)
        {
            Talk_ManActive_Config activeTalk = item.Value;
            // Creates the list the first time a type is seen, so every key holds at least one id.
            if (!typeDict_.ContainsKey(activeTalk.enumChatType_))
            {
                List<int> ids = new List<int>();
                typeDict_[activeTalk.enumChatType_] = ids;
            }

            typeDict_[activeTalk.enumChatType_].Add(activeTalk.id_);
        }
    }

    public static void Load()
    {
        ClearAll();

        string configText = ConfigUtil.GetConfigText(ConfigFileName);

        System.IO.StringReader reader = new System.IO.StringReader(configText);

        string headerLine = reader.ReadLine();

        string line = reader.ReadLine();
        while ( line != null )
        {
            // Each row needs eight tab-separated fields: id, chat type text, chat type number,
            // heart, mood, body, answer and audio name. Fewer fields throw
            // IndexOutOfRangeException.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            Talk_ManActive_Config data = new Talk_ManActive_Config();

            subStrArrayIndex++;
            data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.chatType_ = (subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.enumChatType_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.awardHeart_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.awardMood_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.body_ = (subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.ans_ = (subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.audioName_ = (subStrArray[subStrArrayIndex]);

            // No row is skipped for an id of 0, and a repeated id replaces the earlier row.
            dict_[data.id_] = data;

            line = reader.ReadLine();
        }

        // Runs after all rows are stored; since ClearAll emptied typeDict_ first, each id appears
        // once per load.
        CreateTypeDict();
    }

    public static void ClearAll()
    {
        dict_.Clear();
        typeDict_.Clear();
    }
}
