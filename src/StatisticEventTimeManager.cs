/// <summary>
/// 这个类纯粹是为了管理Event 事件持续时间列表，无其他任何作用
/// </summary>
public class StatisticEventTimeManager  {

    public StatisticEvent_TimeQuery talk_TimeQuery_ = new StatisticEvent_TimeQuery();

    /// <summary>
    /// The shared small-game timer; StatisticEvent_SmallGameUtil.SendStatisticEvent_Time ends it
    /// and reads its elapsed time.
    /// </summary>
    public StatisticEvent_TimeQuery smallGame_TimeQuery_ = new StatisticEvent_TimeQuery();

    public StatisticEventTimeManager()
    {
    }



    /// <summary>
    /// Created as soon as the class is first used, not lazily.
    /// </summary>
    private static StatisticEventTimeManager instance_ = new StatisticEventTimeManager();
    public static StatisticEventTimeManager Instance
    {
        get
        {
            return instance_;
        }


    }


}
