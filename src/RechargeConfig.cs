/*
 * Loads a tab-separated recharge table into two static lookups: one keyed by row id and one keyed
 * by the charge code written as a string. Load fetches the text through ConfigUtil and passes it
 * to LoadFromString. LoadFromString empties both dictionaries, drops the header line and parses
 * the remaining rows in column order. GetSortedList builds a fresh list from dict_ on each call
 * and orders it for display by the diamond amount.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： RechargeConfig
public class RechargeConfig
{
    public int id_ ;
    public string identifier_ = string.Empty;    //ios平台商品id
    public string icon_ = string.Empty;
    public string title_ = string.Empty;
    public string desc_ = string.Empty;
    public int getDiamond_;
    public float cost;
    public int chargeCode_;

    public const string ConfigFileName = "RechargeConfig";

    public static Dictionary<int, RechargeConfig> dict_ = new Dictionary<int, RechargeConfig>();
    /// <summary>
    /// Keyed by identifier_, which is always the text of chargeCode_. If two rows share a charge
    /// code, the later row replaces the earlier one here, while both stay in dict_ under their own
    /// ids.
    /// </summary>
    public static Dictionary<string, RechargeConfig> identifierDict_ = new Dictionary<string, RechargeConfig>();

    /// <summary>
    /// Returning 1 when A has chargeCode_ 0 and -1 when only B has it pushes zero-code rows toward
    /// the end of the ascending sort. Other rows compare by getDiamond_ alone.
    /// </summary>
    private static int CompareByDiamond(RechargeConfig A , RechargeConfig B)
    {
        //多盟的计费点不参与排序
        if (A.chargeCode_ == 0) return 1;
        if (B.chargeCode_ == 0) return -1;

        if (A.getDiamond_ > B.getDiamond_)
            return 1;//倒序排
        else if (A.getDiamond_ == B.getDiamond_)
            return 0;

        return -1;
    }

    public static List<RechargeConfig> GetSortedList()
    {
        List<RechargeConfig> list = new List<RechargeConfig>();
        foreach(var kv in dict_)
        {
            list.Add(kv.Value);
        }
        // Sorts ascending, then Reverse flips the list so the largest diamond pack comes first.
        // For example, diamonds 60, 300 and 980 sort to 60, 300, 980 and end as 980, 300, 60.
        list.Sort(CompareByDiamond);
        list.Reverse();
        return list;
    }

    public static void LoadFromString(string configText)
    {
        //先清空原先加载的数据
        ClearAll();

        //开始读取配置
        System.IO.StringReader reader = new System.IO.StringReader(configText);

        // The first line holds column titles and is read only so that it is skipped.
        string headerLine = reader.ReadLine();

        string line = reader.ReadLine();
        while (line != null)
        {
            // Expected columns are id, icon, title, desc, diamonds, cost and charge code. A row
            // with fewer than seven tab-separated fields throws IndexOutOfRangeException.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            RechargeConfig data = new RechargeConfig();

            subStrArrayIndex++;
            data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // Rows whose id converts to 0 are skipped and stored in neither dictionary.
            if( data.id_ == 0 )
            {
                line = reader.ReadLine();
                continue;
            }

            subStrArrayIndex++;
            data.icon_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++;
            data.title_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++;
            data.desc_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++;
            data.getDiamond_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.cost = ConfigUtil.ToFloat(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++;
            data.chargeCode_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // identifier_ is not read from the table; it is derived here, so a charge code of 6
            // gives the key "6".
            data.identifier_ = data.chargeCode_.ToString();

            identifierDict_[data.identifier_] = data;
            dict_[data.id_] = data;

            line = reader.ReadLine();
        }
    }

    public static void Load()
    {
        // LoadFromString clears both dictionaries again, so callers that pass their own text get
        // the same reset.
        ClearAll();

        string configText = ConfigUtil.GetConfigText(ConfigFileName);
        LoadFromString(configText);
    }

    public static void ClearAll()
    {
        dict_.Clear();
        identifierDict_.Clear();
    }
}
