/*
 * Keeps a lazily created game clock that adds frame time, in seconds, to time_ unless
 * Player.Instance.isReadSave_ is set, and shows it in hours. Static helpers turn elapsed time into
 * action value: two add it straight to the player at fixed rates, and one only computes an amount.
 */
using UnityEngine;

public class GameTimeManager
{
    public PropertyCrypt<double> time_ = new PropertyCrypt<double>(0d);
    public PropertyCrypt<double> lastHour_ = new PropertyCrypt<double>(0d);

	public GameTimeManager()
	{


	}


    private static GameTimeManager instance_ = null;

	public static GameTimeManager Instance
	{
		get
		{
            if (instance_ == null)
            {
                instance_ = new GameTimeManager();
            }

			return instance_;
		}
	}

    public double Hour
    {
        get
        {
            // time_ counts seconds because Update adds Time.deltaTime, so 5400 seconds gives 1.5
            // hours.
            return time_.Value / 3600d;
        }
    }

    public void Update()
    {
        //按照游戏正常时间更新自己的时间
        if (Player.Instance.isReadSave_)
        {
            return;
        }

        time_.Value += Time.deltaTime;
    }

    /// <summary>
    /// 返回给行动值赠送的行动值
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static int OnTenMin(int num)
    {
        // Five points per unit of num, so num 3 adds 15 to the player and returns 15.
        int giveValue = 5 * num;

        LConsole.Log("系统每10分钟赠送行动值, " + num + "分钟， 行动值 : " + giveValue);

        Player.Instance.actionValue_.Value += giveValue;

        return giveValue;
    }

    /// <summary>
    /// 每过hours小时，赠送行动值
    /// </summary>
    /// <param name="hours"></param>
    public static void OnOneHour(int hours)
    {
        int giveVale = 30 * hours;

        LConsole.Log("系统赠送 行动值 ： " + giveVale);

        Player.Instance.actionValue_.Value += giveVale;
    }

    /// <summary>
    /// 根据游戏进行的时长，赠送行动值
    /// </summary>
    /// <returns></returns>
    public static int GetActionValueByTime(int num)
    {
        float minute = num;
        // Half of num, cut down to a whole number: 7 gives 3.5, then 3. Unlike the two helpers
        // above, it does not change the player.
        float givenActionValue = minute / 2f;
        return (int)givenActionValue;
    }


}
