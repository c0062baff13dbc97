/*
 * Grants wish awards to the player and keeps the free wish count in sync with the server. Process
 * looks up a WishAwardConfig by its server id string. It adds each non-zero amount to the matching
 * Player value, and it quick-completes the LockConfig chosen by an image or video view index, or
 * every config of type 1. When the player is not in the main scene, Process only queues the id on
 * Player. UpdateWishCoin is meant to run every frame and sends RequestFreeWishChance once per 300
 * seconds. The reply handler parses JSON and sets the free coin count from the entry with a fixed
 * gid.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using LoveGirl;
using UnityEngine;

/*
 * 兑换奖品的逻辑
 * 
 * ！！需要检查的事情有
 * 1），每个奖品都有个index，index是唯一的
 * 2），每个wish coin都有个index，index是唯一的，本功能中，不需要用到wish coin id
 * 
 * 
 * 要做的事情
 * 1）每次兑换成功时，服务器返回该收获的index列表!!!
 * 2）某个机灵鬼把这个index转成index对应的配置id，然后告知player，完成奖品获取流程。
 * 
 * 
 */
public class WishAwardProcess
{
       //--------
    public const float RequestFreeWishChanceDuration = 300.0f;  //5分钟

    /// <summary>
    /// Static and public, so it is shared and can be reset from outside. Because it starts at 0,
    /// the first automatic request comes only after 300 seconds of UpdateWishCoin calls.
    /// </summary>
    public static float requestFreeWishChanceElapsd_ = 0;

    //奖励的处理逻辑中，需要mainscene
    //所以，在马上进入mainscene时，会有WishAward是什么情形
    //1，在mainscene，直接处理，逻辑相同
    //2, 不在mainscene, 暂时缓存，进了mainscene后，办理。
    public static void Process( string awardServerIdStr )
    {
        if ( Player.Instance.isInMainScene_ == false )
        {
            // The id is only stored here; this class never reads the queued ids back.
            Player.Instance.cacheWishAwardServerIdList_.Add( awardServerIdStr );
        }
        else
        {
            WishAwardConfig awardCf = WishAwardConfig.serverIdDict_[awardServerIdStr];

            // The test is only for non-zero, so negative config values are applied too and reduce
            // the player's totals.
            if ( awardCf.awardActionValue_.Value != 0 )
            {
                Player.Instance.actionValue_.Value += awardCf.awardActionValue_.Value;
            }
            if ( awardCf.awardHeart_.Value != 0 )
            {
                Player.Instance.heartValueEachLevel_.Value += awardCf.awardHeart_.Value;
            }
            if ( awardCf.awardGold_.Value != 0 )
            {
                Player.Instance.goldValue_.Value += awardCf.awardGold_.Value;
            }
            if ( awardCf.awardDiamond_.Value != 0 )
            {
                Player.Instance.diamondValue_.Value += awardCf.awardDiamond_.Value;
            }
            if ( awardCf.awardImageViewIndex_.Value != 0 )
            {
                //画廊奖励必然只是messageCF
                LockConfig cf = LockConfig.GetByTypeAndViewIndex( 2, awardCf.awardImageViewIndex_.Value );
                cf.QuickComplete();
            }
            if ( awardCf.awardVideoViewIndex_.Value != 0 )
            {
                //休闲影院奖励必然只是messageCF
                LockConfig cf = LockConfig.GetByTypeAndViewIndex( 1, awardCf.awardVideoViewIndex_.Value );
                cf.QuickComplete();
            }

            // Any non-zero value unlocks every type-1 lock config.
            if ( awardCf.awardAllVideo_.Value != 0 )
            {
                List<LockConfig> cfList = LockConfig.GetByType( 1 );
                for ( int i = 0; i < cfList.Count; i++ )
                {
                    cfList[i].QuickComplete();
                }


            }
        }



    }


    public static void UpdateWishCoin()
    {
        requestFreeWishChanceElapsd_ += Time.deltaTime;
        // Reset to zero rather than reduced by 300, so the overshoot from the frame that crossed
        // the limit is dropped.
        if ( requestFreeWishChanceElapsd_ >= RequestFreeWishChanceDuration )
        {
            requestFreeWishChanceElapsd_ = 0;
            RequestFreeWishChance();
        }
    }

    public static void RequestFreeWishChance()
    {
        MWWW www = MWWW.SRequest( LoveGirlUrl.Url_GetUserUnusedGoods, null );
        // Both callbacks are registered before Begin starts the request.
        www.RegisterOnResultByte( new MWWW.WWWResultByte( OnGetUnusedGoodResultByte ) ).RegisterOnError( new MWWW.WWWError( OnGetUnusedGoodWishError ) ).Begin();
    }

    static void OnGetUnusedGoodResultByte( byte[] data, string www )
    {
        string readString = Encoding.UTF8.GetString( data );
 
        JsonData module = JsonMapper.ToObject( readString );
        if ( (bool)module["success"] )
        {

            JsonData result = module["result"];
            // Every entry with the matching gid assigns the count, so the last one wins. If none
            // matches, the count is left as it was.
            for ( int i = 0; i < result.Count; i++)
            {
                if ( result[i]["gid"].ToString() == "01101050" )
                {
                    string wishNumStr = result[i]["count"].ToString();
                    LConsole.Log( "从服务器取到的免费次数 : " + wishNumStr );
                    Player.Instance.freeCoinCount_.Value = int.Parse( wishNumStr );
                }
            }

        }
        else
        {
            LConsole.LogError( "获取用户未使用的道具，服务器操作失败" );
        }
    }
    /// <summary>
    /// Failures are only logged; the next attempt is the next 300-second tick.
    /// </summary>
    static void OnGetUnusedGoodWishError( string error, string www )
    {
        LConsole.LogError( "获取用户未使用的道具，服务器出错" );
    }
}
