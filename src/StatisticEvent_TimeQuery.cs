/*
 * Measures wall-clock time between Start and End using DateTime.Now, and returns whole
 * milliseconds.
 */
using System;

/// <summary>
/// 计算时间的类，从Start() -> End()
/// </summary>
public class StatisticEvent_TimeQuery {


	private DateTime startTime_;  
	private DateTime endTime_;

    public StatisticEvent_TimeQuery()
	{
	}

    public void Start()
    {
        startTime_ = DateTime.Now;
    }

    public void End()
    {
        endTime_ = DateTime.Now;
    }

    /// <summary>
    /// 获取中间的时间差
    /// </summary>
    public long GetElapsedInMillseconds()
    {
        // The cast cuts off the fraction, so 1234.9 ms becomes 1234. If End was never called after
        // Start, or the system clock moved back, the result can be negative.
        return (long)(endTime_ - startTime_).TotalMilliseconds;
    }
}
