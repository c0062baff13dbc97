/*
 * Loads a tab-separated table of wish awards into two static lookups, one by row id and one by
 * serverId_. Rows whose id converts to 0 are skipped. For every kept row, CheckIsNothing runs
 * after all award columns are parsed, and its result is stored in isNothing_ for later lookups.
 * ClearAll is private, so the tables are reset only as the first step of Load.
 */
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////// table name： WishAwardConfig
public class WishAwardConfig
{
    public int id_;
    public int wishAwardType_ ;
    /// <summary>
    /// Set from CheckIsNothing during Load and not read from the table.
    /// </summary>
    public bool isNothing_ ;

    public string serverId_ = string.Empty;     //要求服务器端下发的奖励id

    public PropertyCrypt<int> wishAwardItem_ = new PropertyCrypt<int>( 0 );        //领取此奖励后，会同步收益服务器端的奖励池，并用此字段标识具体是里面的什么奖励（字段对应服务器端的具体奖励类型）
    public string text_ = string.Empty;             //奖励的文本描述
    public string spriteName_ = string.Empty;       //如果奖励图片或者显示图片，此字段为图片名
    public PropertyCrypt<int> awardHeart_ = new PropertyCrypt<int>( 0 );           //增加好感度
    public PropertyCrypt<int> awardActionValue_ = new PropertyCrypt<int>( 0 );     //增加行动力
    public PropertyCrypt<int> awardGold_ = new PropertyCrypt<int>( 0 );            //增加金币
    public PropertyCrypt<int> awardDiamond_ = new PropertyCrypt<int>( 0 );         //增加钻石

    public PropertyCrypt<int> awardImageViewIndex_ = new PropertyCrypt<int>( 0 );      //解锁

    public PropertyCrypt<int> awardVideoViewIndex_ = new PropertyCrypt<int>( 0 );      //解锁

    public PropertyCrypt<int> awardAllVideo_ = new PropertyCrypt<int>( 0 );            //只要不为 0，就是全部解锁过了

    public const string ConfigFileName = "WishAwardConfig";

    public static Dictionary<int, WishAwardConfig> dict_ = new Dictionary<int, WishAwardConfig>();
    /// <summary>
    /// A repeated server id keeps only the last row loaded with it.
    /// </summary>
    public static Dictionary<string, WishAwardConfig> serverIdDict_ = new Dictionary<string, WishAwardConfig>();


    public static void Load()
    {
        ClearAll();

        string configText = ConfigUtil.GetConfigText(ConfigFileName);

        System.IO.StringReader reader = new System.IO.StringReader(configText);

        string headerLine = reader.ReadLine();

        string line = reader.ReadLine();
        while ( line != null )
        {
            // Thirteen columns are expected in this order: id, server id, award item, award type,
            // text, sprite, heart, action value, gold, diamond, image index, video index and
            // all-video flag. Award type sits after award item in the table even though the fields
            // are declared in the other order.
            string[] subStrArray = line.Split('\t');

            int subStrArrayIndex = -1;
            WishAwardConfig data = new WishAwardConfig();

            subStrArrayIndex++; data.id_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // Rows whose id converts to 0 are dropped before any other column is read, so they
            // never reach either dictionary.
            if (data.id_ == 0)
            {
                line = reader.ReadLine();
                continue;
            }

            subStrArrayIndex++; data.serverId_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++; data.wishAwardItem_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.wishAwardType_ = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.text_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++; data.spriteName_ = subStrArray[subStrArrayIndex];

            subStrArrayIndex++; data.awardHeart_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardActionValue_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardGold_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardDiamond_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardImageViewIndex_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardVideoViewIndex_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            subStrArrayIndex++; data.awardAllVideo_.Value = ConfigUtil.ToInt32(subStrArray[subStrArrayIndex]);

            // Must come after every award field is parsed. wishAwardItem_ and wishAwardType_ do
            // not take part in the check, so a row holding only those values still counts as
            // nothing.
            data.isNothing_ = CheckIsNothing(data);

            dict_[data.id_] = data;
            // The same instance is stored in both dictionaries, so a change made through one
            // lookup shows in the other.
            serverIdDict_[data.serverId_] = data;

            line = reader.ReadLine();
        }
    }

    /// <summary>
    /// True only when every award amount is 0 and awardAllVideo_ is 0.
    /// </summary>
    private static bool CheckIsNothing( WishAwardConfig awardConfig )
    {
        if (awardConfig.awardHeart_.Value != 0)
            return false;

        if (awardConfig.awardActionValue_.Value != 0)
            return false;

        if (awardConfig.awardGold_.Value != 0)
            return false;

        if (awardConfig.awardDiamond_.Value != 0)
            return false;

        if (awardConfig.awardImageViewIndex_.Value != 0)
            return false;

        if (awardConfig.awardVideoViewIndex_.Value != 0)
            return false;

        if (awardConfig.awardAllVideo_.Value != 0)
            return false;

        return true;
    }

    private static void ClearAll()
    {
        dict_.Clear();
        serverIdDict_.Clear();
    }
}
