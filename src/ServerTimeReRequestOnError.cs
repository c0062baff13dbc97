/*
 * Wraps ServerTime.GetCurrentTime with limited retries. When a result comes back null, another
 * request is scheduled 0.3 seconds later, and the delay only counts down while the static Update
 * is called each frame. The callback and the remaining count sit in static fields, so a second
 * GetCurrentTime call replaces the callback and count of the first.
 */
using UnityEngine;

public class ServerTimeReRequestOnError {

    private const float Duration = 0.3f;

    private static int reRequestCount_ = 0;
    private static ServerTime.ServerTimeResult timeResult_;
    private static bool willReRequest_ = false;
    private static float timeElapsed_ = 0f;

    public static void GetCurrentTime(ServerTime.ServerTimeResult onTimeResult, int count)
    {
        reRequestCount_ = count;
        timeResult_ = onTimeResult;

        ServerTime.GetCurrentTime(__onTimeResultInternal__);
    }

    private static void __onTimeResultInternal__(object currentTime)
    {
        LConsole.Log("##############ServerTimeReRequestOnError回调");

        if (currentTime == null)
        {
            LConsole.LogError("#########################获取时间失败, reRequestCount_ : " + reRequestCount_);

            // With count 2, the first null schedules a retry and leaves 1, the second leaves 0,
            // and the third null hands null to the callback. The count is therefore the number of
            // retries after the first failure.
            if (reRequestCount_ > 0)
            {
                //when session expired 签名验证失败，再次请求获取服务器时间 
                //service returned status code 412
                SetWillReRequest();
            }
            else
            {
                timeResult_.Invoke(null);
            }

            reRequestCount_--;
        }
        else
        {
            // A success resets the count, so retries left over from this request do not carry into
            // a later one.
            reRequestCount_ = 0;

            timeResult_.Invoke(currentTime);
            timeResult_ = null;
        }
    }

    private static void SetWillReRequest()
    {
        willReRequest_ = true;
        timeElapsed_ = Duration;
    }

    private static void SetNoReRequest()
    {
        willReRequest_ = false;
        timeElapsed_ = 0f;
    }

    public static void Update()
    {
        if (willReRequest_)
        {
            timeElapsed_ -= Time.deltaTime;

            // The test is strictly below zero, so the retry fires on the first frame where the
            // summed deltaTime goes past 0.3 seconds.
            if (timeElapsed_ < 0f)
            {
                // The flag is cleared before the request goes out, so a failure reported by that
                // request can set it again.
                SetNoReRequest();

                LConsole.Log("session过期后，重新请求服务器时间");
                ServerTime.GetCurrentTime(__onTimeResultInternal__);
            }
        }
    }
}
