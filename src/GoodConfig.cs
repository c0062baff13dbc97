using System;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////// table name： GoodConfig
/// <summary>
/// Goods bought through the game server (paygoods.jsp). A good may stand for an item, an outfit, a
/// lock, a date quick-finish or a wish coin; the matching column holds that row's id (0 = none),
/// and the good is indexed by it. The server's own goods file must list the same ids.
/// </summary>
public class GoodConfig
{
    public string id_ = string.Empty;       //商品id
    public string goodName_ = string.Empty; //商品名 (订单列表显示)
    public int goodType_;                   //Goods.GoodsType
    public PropertyCrypt<int> price_ = new PropertyCrypt<int>( 0 );    //原价 (钻石)
    public float oneMinusDiscount_;         //优惠幅度, 0.25 即减 25%, 0 不打折
    public int itemId_;
    public int clothingId_;
    public int lockId_;
    public int dateId_;
    public int wishCoinId_;

    /// <summary>
    /// The price after the discount, e.g. 120 with 0.25 gives 90.
    /// </summary>
    public int RealPrice
    {
        get
        {
            return Mathf.RoundToInt(price_.Value * (1 - oneMinusDiscount_));
        }
    }

    public const string ConfigFileName = "GoodConfig";

    public static Dictionary<string, GoodConfig> dict_ = new Dictionary<string, GoodConfig>();
    public static Dictionary<int, GoodConfig> itemDict_ = new Dictionary<int, GoodConfig>();
    public static Dictionary<int, GoodConfig> clothingDict_ = new Dictionary<int, GoodConfig>();
    public static Dictionary<int, GoodConfig> lockDict_ = new Dictionary<int, GoodConfig>();
    public static Dictionary<int, GoodConfig> dateItemDict_ = new Dictionary<int, GoodConfig>();
    public static Dictionary<int, GoodConfig> wishCoinConfigDict_ = new Dictionary<int, GoodConfig>();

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
            GoodConfig data = new GoodConfig();

            // The id is text (ids keep their leading zeros); an empty id skips the row.
            subStrArrayIndex++; data.id_ = subStrArray[subStrArrayIndex];
            if (data.id_ == string.Empty)
            {
                line = reader.ReadLine();
                continue;
            }

            subStrArrayIndex++; data.goodName_ = subStrArray[subStrArrayIndex];
            subStrArrayIndex++; data.goodType_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.price_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.oneMinusDiscount_ = ConfigUtil.ToFloat(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.itemId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.clothingId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.lockId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.dateId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);
            subStrArrayIndex++; data.wishCoinId_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            dict_[data.id_] = data;
            if (data.itemId_ != 0) itemDict_[data.itemId_] = data;
            if (data.clothingId_ != 0) clothingDict_[data.clothingId_] = data;
            if (data.lockId_ != 0) lockDict_[data.lockId_] = data;
            if (data.dateId_ != 0) dateItemDict_[data.dateId_] = data;
            if (data.wishCoinId_ != 0) wishCoinConfigDict_[data.wishCoinId_] = data;

            line = reader.ReadLine();
        }
    }

    public static void ClearAll()
    {
        dict_.Clear();
        itemDict_.Clear();
        clothingDict_.Clear();
        lockDict_.Clear();
        dateItemDict_.Clear();
        wishCoinConfigDict_.Clear();
    }
}
