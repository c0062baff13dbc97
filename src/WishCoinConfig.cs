/*
 * Loads a tab-separated table of wish costs into a static dictionary keyed by id, skipping rows
 * whose id converts to 0. Each row says whether a free chance can pay, how many free chances it
 * costs and its coin cost. GetListSortByCoin returns a new list on each call, ordered by ascending
 * coin cost.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： WishCoinConfig
public class WishCoinConfig
{
    public PropertyCrypt<int> id_ = new PropertyCrypt<int>( 0 );
    public PropertyCrypt<bool> payWithFreeChance_ = new PropertyCrypt<bool>( false );
    public PropertyCrypt<int> freeChanceCost_ = new PropertyCrypt<int>( 0 );
    public PropertyCrypt<int> coinCost_ = new PropertyCrypt<int>( 0 );

    public const string ConfigFileName = "WishCoinConfig";

    public static Dictionary<int, WishCoinConfig> dict_ = new Dictionary<int, WishCoinConfig>();

    public static List<WishCoinConfig> GetListSortByCoin()
    {
        List<WishCoinConfig> list = new List<WishCoinConfig>();
        foreach ( var kv in dict_ )
        {
            list.Add( kv.Value );
        }

        // The comparer orders by coinCost_ despite its name. Costs 50, 10 and 30 come out as 10,
        // 30 and 50. List.Sort is not stable, so rows with equal cost have no fixed order.
        list.Sort(CompareByDiamond);

        return list;
    }

    private static int CompareByDiamond( WishCoinConfig A , WishCoinConfig B )
    {
        if (A.coinCost_.Value > B.coinCost_.Value)
            return 1;
        else if (A.coinCost_.Value == B.coinCost_.Value)
            return 0;

        return -1;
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
            // Four columns are expected: id, free-chance flag (parsed by ConfigUtil.ToBool),
            // free-chance cost and coin cost.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            WishCoinConfig data = new WishCoinConfig();

            subStrArrayIndex++; data.id_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // Rows with id 0 are skipped before their other columns are read.
            if ( data.id_.Value == 0 )
            {
                line = reader.ReadLine();
                continue;
            }

            subStrArrayIndex++; data.payWithFreeChance_.Value = ConfigUtil.ToBool( subStrArray[subStrArrayIndex] );
            subStrArrayIndex++; data.freeChanceCost_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.coinCost_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // A repeated id replaces the earlier row.
            dict_[data.id_.Value] = data;

            line = reader.ReadLine();
        }
    }

    public static void ClearAll()
    {
        dict_.Clear();
    }
}
