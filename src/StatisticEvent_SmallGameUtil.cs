/*
 * Statistics helpers for small games. One ends the shared small-game timer and reports its
 * duration under the current game's configured name. The other shuts statistics down and then
 * quits the application.
 */
using UnityEngine;

public class StatisticEvent_SmallGameUtil
{
    public StatisticEvent_SmallGameUtil()
    {

    }

    public static void SendStatisticEvent_Time()
    {
        StatisticEvent_TimeQuery query = StatisticEventTimeManager.Instance.smallGame_TimeQuery_;

        // Ending the timer here means the duration runs from its last Start up to this call.
        query.End();

        long elapsedMilli = query.GetElapsedInMillseconds();

        int cgId = Player.Instance.currentSmallGameId_.Value;

        var gameCfg = SmallGameConfig.dict_[cgId];

        StatisticalUtils.OnEventDuration("play_game", gameCfg.statisticEvent_GameName_,
                                   elapsedMilli);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public static void Quit()
    {
        // Statistics are shut down first, so this happens before the application quits.
        StatisticalUtils.OnDestroy();

        Application.Quit();
    }
}
