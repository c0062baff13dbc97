/*
 * Static helpers and constants for the UI: scroll and swipe tuning values, signed text formatting
 * for value changes, and a day-count check against a fixed first date.
 */
using System.Collections;
using System;
using UnityEngine;

public class UIUtil
{
    public const float rollStrength_ = 12f;
    public const float momentumAmount_ = 80f;
    public const float momentumMaxTime = 0.3f;
    public const float threshholdSpeed_ = 1000.0f;
    public const float maxSwipeSpeed_ = 10000.0f;

    public const float constraintOffsetSize_ = 0.005f;     // 裁剪范围的偏移值

    public static void AddToHashTable(Hashtable table, int valueType, int value)
    {
        AddToHashTable(table, valueType, value, 0.0f);
    }

    /// <summary>
    /// Writes "value;extra" under valueType. Value 5 with extra 0.3 gives "+5;+0.30". Value -3 with
    /// extra 0.001 gives "-3", since that extra lies inside ±0.005. A zero value adds nothing even
    /// with an extra, and an existing key makes Hashtable.Add throw.
    /// </summary>
    public static void AddToHashTable(Hashtable table, int valueType, int value, float extraValue)
    {
        if (value == 0) return;     // UIEffect_Cash_Add不会对0值进行处理

        string valueStr = string.Empty;
        if (value > 0)
        {
            valueStr = "+";
        }
        valueStr += value.ToString();

        if (extraValue >= constraintOffsetSize_ || extraValue <= -constraintOffsetSize_)
        {
            valueStr += ";";
            if (extraValue > 0)
            {
                valueStr += "+";
            }
            valueStr += extraValue.ToString("F2");
        }

        table.Add(valueType, valueStr);
    }

    /// <summary>
    /// Examples: 5 gives "+5", -3 gives "-3", and 0 gives "0".
    /// </summary>
    public static string IntToStr(int v)
    {
        if (v == 0)
        {
            return "0";
        }
        else if (v > 0)
        {
            return "+" + v.ToString();
        }

        return v.ToString();
    }

    /// <summary>
    /// Returns true once dayNum days have passed since the fixed first date, counting within that
    /// date's year and the next. Any later year always returns true.
    /// </summary>
    public static bool ShowAfterSomeDays(int dayNum)
    {
        bool ret = false;

        int currYear = System.DateTime.Now.Year;
        System.DateTime firstDate = new DateTime(2013, 7, 8);
        if (currYear == 2013)
        {
            // Greater or equal, as in 2014.
            int currDate = System.DateTime.Now.DayOfYear - firstDate.DayOfYear;
            if (currDate >= dayNum)
            {
                ret = true;
            }
        }
        else if (currYear - 2013 == 1)
        {
            // Adds the days left after the first date in its year, counted with a 365-day year, to
            // today's day of year.
            int currDecemberDate = 365 - firstDate.DayOfYear;
            int currMorrowDate = System.DateTime.Now.DayOfYear;
            int currTotalDate = currDecemberDate + currMorrowDate;
            if (currTotalDate >= dayNum)
            {
                ret = true;
            }
        }
        else
        {
            ret = true;
        }
        return ret;
    }
}
