using System;
using System.Collections.Generic;

/// <summary>
/// Touch events of the girl. Event_Void is 1, the standby event that also follows a talk and the
/// end of every clip.
/// </summary>
public class TouchScreenEventConfig
{
    public enum EventType
    {
        Event_Void = 1,
        Event_Empty,
        Event_Head,
        Event_Body,
        Event_Leg,
        Event_Roll,
        Event_ScrollUp,
        Event_ScrollDown,
        Event_ScrollLeft,
        Event_ScrollRight,
        Event_ZoomIn,
        Event_ZoomOut,
    }
}

/// <summary>
/// Event types pushed by code rather than by a touch; they follow TouchScreenEventConfig.EventType.
/// </summary>
public class TouchScreenEventType
{
    public const int ChangeClothes = 13;    //换装
}

///////////////////////////////////////////////////////////// table name： GirlEventConfig
/// <summary>
/// The girl's reaction to an event: a clip of the current outfit and an optional voice. A row
/// plays only while the heart level is within its range.
/// </summary>
public class GirlEventConfig
{
    public PropertyCrypt<int> id_ = new PropertyCrypt<int>( 0 );
    public int eventType_;                  //TouchScreenEventConfig.EventType / TouchScreenEventType
    public int minHeartLevel_;
    public int maxHeartLevel_;
    public string ogg_ = string.Empty;      //Ogg_Touch/<服装目录>/ 下的名字, 无后缀
    public string mp3_ = string.Empty;      //TouchScreenMP3/ 下的名字, 可为空
    public float mp3DelayTime_;             //语音延迟秒数

    public const string ConfigFileName = "GirlEventConfig";

    public static Dictionary<int, GirlEventConfig> dict_ = new Dictionary<int, GirlEventConfig>();

    /// <summary>
    /// The clip of the current outfit, e.g. "clothing_1/head_1" (no ".ogg").
    /// </summary>
    public string OggPath
    {
        get
        {
            ClothingChangeConfig clothing = Player.Instance.clothingConfig_;
            if (clothing == null)
            {
                return ogg_;
            }
            return clothing.clothingPath_.Value + "/" + ogg_;
        }
    }

    public string Mp3Path
    {
        get { return mp3_; }
    }

    public bool Verify()
    {
        int heartLevel = Player.Instance.heartLevel_.Value;
        return heartLevel >= minHeartLevel_ && heartLevel <= maxHeartLevel_;
    }

    /// <summary>
    /// The rows of one event type, by id ascending. A new list each call.
    /// </summary>
    public static List<GirlEventConfig> GetByTypeId( int eventTypeId )
    {
        List<GirlEventConfig> list = new List<GirlEventConfig>();
        foreach (var kv in dict_)
        {
            if (kv.Value.eventType_ == eventTypeId)
            {
                list.Add(kv.Value);
            }
        }
        list.Sort((a, b) => a.id_.Value.CompareTo(b.id_.Value));
        return list;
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
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            GirlEventConfig data = new GirlEventConfig();

            // Rows whose id parses to 0 are skipped.
            subStrArrayIndex++; data.id_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            if (data.id_.Value == 0)
            {
                line = reader.ReadLine();
                continue;
            }

            subStrArrayIndex++; data.eventType_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.minHeartLevel_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.maxHeartLevel_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.ogg_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.mp3_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.mp3DelayTime_ = ConfigUtil.ToFloat(subStrArray[subStrArrayIndex]);

            dict_[data.id_.Value] = data;

            line = reader.ReadLine();
        }
    }

    public static void ClearAll()
    {
        dict_.Clear();
    }
}
