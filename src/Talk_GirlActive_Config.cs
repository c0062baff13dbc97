/*
 * Loads a tab-separated talk table in which each row has three answers (yes, no and think), each
 * with heart and mood amounts. After all rows are read, Load indexes ids by enumChatType_ and by
 * big id (id divided by 10). It then derives the audio_yes_, audio_no_ and audio_think_ names,
 * which the table itself does not contain. CalcAudioPath reads localized answer text through
 * Localization.instance, so that object must be ready before Load runs.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： Talk_GirlActive_Config
public class Talk_GirlActive_Config
{
    public int id_;
    public string chatType_;
    /// <summary>
    /// Serves as the key of typeDict_ and typeBigIdDict_.
    /// </summary>
    public int enumChatType_;
    public int yes_heart_;
    public int yes_mood_;
    public int no_heart_;
    public int no_mood_;
    public int think_heart_;
    public int think_mood_;
    public string body_;
    public int relationId_;
    public string yes_ans_;
    public string no_ans_;
    public string think_ans_;
    public string audio_ques_;
    public string audio_yes_;
    public string audio_no_;
    public string audio_think_;

    public const string ConfigFileName = "Talk_GirlActive_Config";

    public static Dictionary<int, Talk_GirlActive_Config> dict_ = new Dictionary<int, Talk_GirlActive_Config>();

    public static Dictionary<int, List<int>> typeDict_ = new Dictionary<int, List<int>>();//请通过EnumTalkType来取对应的值
    public static Dictionary<int, List<int>> typeBigIdDict_ = new Dictionary<int, List<int>>();//取大id (id / 10 ), 即不区分不同girlId的相同话题所对应的config id

    /// <summary>
    /// Integer division drops the last digit: id 1234 gives "123".
    /// </summary>
    public string BigIdStr
    {
        get
        {
            return (id_ / 10).ToString();
        }
    }

    private static PropertyCrypt<int> currentGirlIndex_ = new PropertyCrypt<int>(1);

    private static void CreateTypeDict()
    {
        foreach (var item in dict_)
        {
            Talk_GirlActive_Config activeTalk = item.Value;
            if (!typeDict_.ContainsKey(activeTalk.enumChatType_))
            {
                List<int> ids = new List<int>();
                typeDict_[activeTalk.enumChatType_] = ids;
            }

            // Ids are added in dict_ enumeration order and are not sorted.
            typeDict_[activeTalk.enumChatType_].Add(activeTalk.id_);

            if (! typeBigIdDict_.ContainsKey(activeTalk.enumChatType_) ) {
                typeBigIdDict_[activeTalk.enumChatType_] = new List<int>();
            }

            // Only distinct big ids are kept per type. Ids 101, 102 and 111 of type 3 give
            // typeDict_[3] = 101, 102, 111 and typeBigIdDict_[3] = 10, 11.
            int bigId = activeTalk.id_ / 10;
            if ( ! typeBigIdDict_[ activeTalk.enumChatType_ ].Contains(bigId))
            {
                typeBigIdDict_[activeTalk.enumChatType_].Add(bigId);
            }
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
            // Expected columns are id, chat type text, chat type number, six heart and mood
            // amounts, body, relation id and the three answer keys. No row is skipped for an id of
            // 0.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            Talk_GirlActive_Config data = new Talk_GirlActive_Config();

            subStrArrayIndex++;
            data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.chatType_ = (subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.enumChatType_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.yes_heart_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.yes_mood_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.no_heart_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.no_mood_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.think_heart_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.think_mood_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.body_ = (subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.relationId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.yes_ans_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++;
            data.no_ans_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++;
            data.think_ans_ = subStrArray[subStrArrayIndex];


            dict_[data.id_] = data;

            line = reader.ReadLine();
        }

        CreateTypeDict();
        CalcAudioPath();
    }

    private static void CalcAudioPath()
    {
        HashSet<int> bigIdSet = new HashSet<int>();

        foreach (var dictItem in dict_)
        {
            int bigId = dictItem.Key / 10;

            // Each big id is handled once; later ids of the same group were already covered by the
            // inner scan.
            if (bigIdSet.Contains(bigId))
            {
                continue;
            }

            bigIdSet.Add(bigId);

            List<int> curSubIdList = new List<int>();
            foreach (var subDictItem in dict_)
            {
                int tempBigId = subDictItem.Key / 10;
                if (tempBigId == bigId)
                {
                    curSubIdList.Add(subDictItem.Key);
                }
            }
            // Sorting by id makes the suffix numbers depend on id order rather than dictionary
            // order.
            curSubIdList.Sort();

            for (int curSubIdList_i = 0; curSubIdList_i < curSubIdList.Count; curSubIdList_i++)
            {
                int curSubId = curSubIdList[curSubIdList_i];
                Talk_GirlActive_Config talkConfig = dict_[curSubId];

                talkConfig.audio_yes_ = bigId.ToString();
            }

            // The counter and sufixDict are shared across the yes, no and think loops within one
            // group, so identical localized text gets the same suffix in all three. For group 10
            // with yes texts "OK" and "OK", no texts "No" and "Sure", and think text "OK", the
            // names are 10_1, 10_1, 10_2, 10_3 and 10_1.
            int sufix = 0;

            Dictionary<string, int> sufixDict = new Dictionary<string, int>();
            for (int curSubIdList_i = 0; curSubIdList_i < curSubIdList.Count; curSubIdList_i++)
            {
                int curSubId = curSubIdList[curSubIdList_i];
                Talk_GirlActive_Config talkConfig = dict_[curSubId];
                // Suffixes are grouped by the localized text that Get returns for the answer key,
                // not by the key itself.
                string content = Localization.instance.Get( talkConfig.yes_ans_ );

                if (!sufixDict.ContainsKey(content))
                {
                    sufix++;
                    sufixDict[content] = sufix;
                }

                talkConfig.audio_yes_ = bigId.ToString() + "_" + sufixDict[content].ToString();
            }

            for (int curSubIdList_i = 0; curSubIdList_i < curSubIdList.Count; curSubIdList_i++)
            {
                int curSubId = curSubIdList[curSubIdList_i];
                Talk_GirlActive_Config talkConfig = dict_[curSubId];
                string content = Localization.instance.Get(talkConfig.no_ans_);

                if (!sufixDict.ContainsKey(content))
                {
                    sufix++;
                    sufixDict[content] = sufix;
                }

                talkConfig.audio_no_ = bigId.ToString() + "_" + sufixDict[content].ToString();
            }

            for (int curSubIdList_i = 0; curSubIdList_i < curSubIdList.Count; curSubIdList_i++)
            {
                int curSubId = curSubIdList[curSubIdList_i];
                Talk_GirlActive_Config talkConfig = dict_[curSubId];
                string content = Localization.instance.Get(talkConfig.think_ans_);

                if (!sufixDict.ContainsKey(content))
                {
                    sufix++;
                    sufixDict[content] = sufix;
                }

                talkConfig.audio_think_ = bigId.ToString() + "_" + sufixDict[content].ToString();
            }
        }
    }

    public static void ClearAll()
    {
        dict_.Clear();
        typeDict_.Clear();
        typeBigIdDict_.Clear();
    }
}
