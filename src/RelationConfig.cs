/*
 * Loads relation levels from a tab-separated table and then derives grouped values from them. Load
 * fills dict_ by id, then calls BuildTagDescTable to group ids by tagDesc_, then calls
 * BuildRelationValue. BuildRelationValue numbers the tags, accumulates heart totals along
 * ascending id and sums each tag's hearts. That order is required, because the per-tag sums walk
 * tagDescDict_. All three static tables are emptied together by ClearAll, which Load calls first.
 */
using System;
using System.Collections.Generic;

public class RelationConfig
{
    public PropertyCrypt<int> id_ = new PropertyCrypt<int>( 0 );
    public string desc_ = string.Empty;         //好感度描述
    public string tagDesc_ = string.Empty;      //标签描述

    public PropertyCrypt<int> heartValueToNextLevel_ = new PropertyCrypt<int>( 0 );//升级到下一级所需的总点数
    public PropertyCrypt<float> dayToNextLevel_ = new PropertyCrypt<float>(0);      //升级到下一级所需的天数（在达到条件的情况下至少需过多少天）
    public PropertyCrypt<int> stackingHeartValueToNextLevel_ = new PropertyCrypt<int>( 0 ); //升到下一级的累计所需总点数

    /// <summary>
    /// Filled by BuildRelationValue and not read from the table.
    /// </summary>
    public PropertyCrypt<int> relationValue_ = new PropertyCrypt<int>( 0 );     //同一个标签的在相同的RelationValue
    public PropertyCrypt<int> relationTotalHeartValue_ = new PropertyCrypt<int>( 0 );   //升级到同一标签从开始到结尾的所有level所需的总点数


    public const string ConfigFileName = "RelationConfig";

    public static Dictionary<int, RelationConfig> dict_ = new Dictionary<int, RelationConfig>();

    public static Dictionary<string, List<int>> tagDescDict_ = new Dictionary<string, List<int>>();  //string : tagDesc 标签描述， int : id 的列表
    /// <summary>
    /// Keys run from 1 up to the number of distinct tags, in the order the tags first appear along
    /// ascending id.
    /// </summary>
    public static Dictionary<int, string> relationValueToTagDescDict_ = new Dictionary<int, string>();  //int : relationValue ,  string : tagDesc 标签描述

    public static List<int> GetOrderdIdList()
    {
        List<int> ret = new List<int>();
        foreach (var kv in dict_)
        {
            ret.Add(kv.Value.id_.Value);
        }

        // The ids are sorted ascending, so the cumulative totals below follow level order by id
        // rather than the dictionary's enumeration order.
        ret.Sort();

        return ret;
    }

    public static List<int> GetIdListByRelationValue( int relationValue )
    {
        // Valid values are 1 through the number of distinct tags; anything larger returns an empty
        // list.
        if (relationValue > relationValueToTagDescDict_.Count)
        {
            return new List<int>();
        }

        string tagDesc = relationValueToTagDescDict_[relationValue];
        List<int> idList = tagDescDict_[tagDesc];

        // Returns a copy so callers cannot change the shared list held in tagDescDict_.
        return new List<int>(idList);
    }

    //根据relationValue找一个relationConfig配置（主要用于取得relationConfig中的desc描述文字显示相应标签）
    public static RelationConfig GetFirstRelationConfigByRelationValue( int relationValue )
    {
        // The returned entry is the first match in dict_'s enumeration order, which is not
        // necessarily the lowest id. If nothing matches, an error is logged and null is returned.
        foreach( var dictItem in dict_ )
        {
            if (dictItem.Value.relationValue_.Value == relationValue)
            {
                return dictItem.Value;
            }
        }

        LConsole.LogError("relation value对应的relationconfig不存在 ： " + relationValue.ToString() );

        return null;
    }

    public static void BuildRelationValue()
    {
        HashSet<string> tagSet = new HashSet<string>();

        int relationValue = 0;

        List<int> orderdIdList = GetOrderdIdList();

        for( int id_i = 0; id_i < orderdIdList.Count; id_i++ )
        {
            int id = orderdIdList[id_i];
            RelationConfig relationConfig = dict_[id];

            if( !tagSet.Contains(relationConfig.tagDesc_) )
            {
                tagSet.Add(relationConfig.tagDesc_);
                // The counter goes up once per new tag, and each id takes the counter's current
                // value. For ids 1, 2 and 3 tagged A, A and B, relationValue_ becomes 1, 1 and 2.
                relationValue++;

                relationValueToTagDescDict_[relationValue] = relationConfig.tagDesc_;
            }

            relationConfig.relationValue_.Value = relationValue;
        }


        for (int id_i = 0; id_i < orderdIdList.Count; id_i++)
        {
            int id = orderdIdList[id_i];
            RelationConfig relationConfig = dict_[id];

            if (id_i == 0)
            {
                // This is a running total along ascending id. Hearts of 10, 20 and 30 give
                // stacking values of 10, 30 and 60, because each level adds its own heart value to
                // the previous level's total.
                relationConfig.stackingHeartValueToNextLevel_.Value = relationConfig.heartValueToNextLevel_.Value;
            }
            else
            {
                int preId = orderdIdList[id_i - 1];
                RelationConfig preRelationConfig = dict_[preId];

                relationConfig.stackingHeartValueToNextLevel_.Value = relationConfig.heartValueToNextLevel_.Value + preRelationConfig.stackingHeartValueToNextLevel_.Value;
            }
        }

        // build the relationTotalHeartValue_ --------------------
        foreach ( var dictItem in tagDescDict_ ) {
            // First the hearts of every id under one tag are summed, then that sum is written to
            // each of them. A tag holding levels worth 10 and 20 gives both levels 30.
            int tempSum = 0;
            List<int> idList = dictItem.Value;

            for( int list_i=0; list_i<idList.Count; list_i++ )
            {
                tempSum += dict_[ idList[list_i] ].heartValueToNextLevel_.Value;
            }

            for (int list_i = 0; list_i < idList.Count; list_i++)
            {
                RelationConfig curConfig =  dict_[ idList[list_i] ];
                curConfig.relationTotalHeartValue_.Value = tempSum;
            }
        }
    }

    public static void BuildTagDescTable()
    {
        foreach (var valueTypeItem in dict_)
        {
            int id = valueTypeItem.Key;

            RelationConfig config = dict_[id];

            if (!tagDescDict_.ContainsKey(config.tagDesc_))
            {
                List<int> newIdList = new List<int>();
                tagDescDict_[config.tagDesc_] = newIdList;
            }
            // Ids are appended in dict_ order, then sorted ascending per tag by the loop below.
            tagDescDict_[ config.tagDesc_ ].Add(id);
        }

        foreach ( var tagDescDictItem in tagDescDict_ )
        {
            tagDescDictItem.Value.Sort();
        }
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
            // Expected columns are id, desc, tagDesc, hearts to next level and days to next level.
            // Unlike the other tables here, an id of 0 is not skipped, and a repeated id replaces
            // the earlier row.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            RelationConfig data = new RelationConfig();

            subStrArrayIndex++; data.id_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.desc_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.tagDesc_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.heartValueToNextLevel_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.dayToNextLevel_.Value = ConfigUtil.ToFloat( subStrArray[subStrArrayIndex] );

            dict_[data.id_.Value] = data;

            line = reader.ReadLine();
        }

        // build the tagDescDict_
        BuildTagDescTable();

        BuildRelationValue();

    }


    public static void ClearAll() 
    {
        dict_.Clear();
        tagDescDict_.Clear();
        relationValueToTagDescDict_.Clear();
    }
}
