/*
 * Forwards analytics events to a Java statistics class, which is created on first use and has its
 * init called once. Plain events, counts and durations pass their arguments straight through.
 * Two-label events and label maps are flattened into one semicolon-separated string for the
 * HashMap variants of the Java calls. OnEventBegin and OnEventEnd forward an id and an optional
 * label to separate Java calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatisticalUtils
{

    /// <summary>
    /// Created and initialised together in init; it stays null until the first event is logged.
    /// </summary>
    private static AndroidJavaClass statis = null;

    private static void init()
    {
        if (statis == null)
        {
            statis = new AndroidJavaClass("net.zalritra.statis.StatisticalUtils");
            // The Java init runs only once, right after the handle is created, because statis is
            // no longer null on later calls.
            statis.CallStatic("init");
        }
    }

    /// <summary>
    /// 自定义事件，数量统计。
    /// </summary>
    /// <param name="eventId">事件ID</param>
    public static void OnEvent(String eventId)
    {
        // Every public method calls init first, so no separate setup call is needed before
        // logging.
        init();
        if (statis != null)
        {
            statis.CallStatic("onEvent", eventId);
        }
    }

    /// <summary>
    /// 自定义事件，数量统计
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label"></param>
    public static void OnEvent(String eventId, String label)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEvent", eventId, label);
        }
    }

    public static void OnEvent(String eventId, int count)
    {
        init();
        if (statis != null)
        {
            // Sends an integer count with the event id through the same onEvent call the label
            // overloads use.
            statis.CallStatic("onEvent", eventId, count);
        }
    }

    /// <summary>
    /// 带参数事件，数量统计
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label">标签</param>
    /// <param name="label2">参数名</param>
    public static void OnEvent(String eventId, String label, String label2)
    {
        init();
        if (statis != null)
        {
            // Joins the two labels as "label;label2", the same key;value layout the dictionary
            // overload produces for a single entry.
            statis.CallStatic("onEventHashMap", eventId, label + ";" + label2);
        }
    }

    /// <summary>
    /// 自定义事件，数量统计。
    /// 特点：可以添加多个标签(Label),并且可以设置参数名，参数值。
    /// 常用于渠道annotation参数统计，若用户需要更加细化的统计自定义事件，可以将其添加参数Map上报。
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <param name="labels">标签与参数键值对</param>
    public static void OnEvent(String eventId, Dictionary<String, String> labels)
    {
        init();
        if (statis != null)
        {
            // Builds key;value pairs joined by semicolons in the dictionary's enumeration order,
            // so {a:1, b:2} becomes "a;1;b;2". An empty map sends an empty string, and a null map
            // throws when Keys is read.
            string objstr = "";
            foreach (string key in labels.Keys)
            {
                // The separator is left out only before the first pair.
                objstr += (objstr == "" ? "" : ";") + key + ";" + labels[key];
            }
            statis.CallStatic("onEventHashMap", eventId, objstr);
        }
    }

    /// <summary>
    /// 带参数事件，数量统计。
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label">标签</param>
    /// <param name="count">数量</param>
    public static void OnEvent(String eventId, String label, int count)
    {
        init();
        if (statis != null)
        {
            // The three-argument onEvent carries the label and the count together.
            statis.CallStatic("onEvent", eventId, label, count);
        }
    }

    /// <summary>
    /// 计算事件时长的自定义事件(开始)
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    public static void OnEventBegin(String eventId)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventBegin", eventId);
        }
    }

    /// <summary>
    /// 计算事件时长的自定义事件(开始)
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    /// <param name="label"></param>
    public static void OnEventBegin(String eventId, String label)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventBegin", eventId, label);
        }
    }

    /// <summary>
    /// 计算事件时长的自定义事件(结束)
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    public static void OnEventEnd(String eventId)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventEnd", eventId);
        }
    }

    /// <summary>
    /// 计算事件时长的自定义事件(结束)
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    /// <param name="label"></param>
    public static void OnEventEnd(String eventId, String label)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventEnd", eventId, label);
        }
    }

    /// <summary>
    /// 带时间的自定义事件统计
    /// 特点：可以设置事件的统计时长
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    /// <param name="time">事件统计的时间(毫秒)</param>
    public static void OnEventDuration(String eventId, long time)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventDuration", eventId, time);
        }
    }

    /// <summary>
    /// 带时间和标签属性的自定义统计事件
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="labels"></param>
    /// <param name="time"></param>
    public static void OnEventDuration(String eventId, Dictionary<String, String> labels, long time)
    {
        init();
        if (statis != null)
        {
            string objstr = "";
            // Uses the same flattening as the dictionary OnEvent and sends the result with the
            // time to the duration HashMap call.
            foreach (string key in labels.Keys)
            {
                objstr += (objstr == "" ? "" : ";") + key + ";" + labels[key];
            }
            statis.CallStatic("onEventDurationHashMap", eventId, objstr, time);
        }
    }

    /// <summary>
    /// 计算事件时长的自定义事件
    /// </summary>
    /// <param name="eventId">自定义事件ID</param>
    /// <param name="label"></param>
    /// <param name="time">事件统计的时间(毫秒)</param>
    public static void OnEventDuration(String eventId, String label, long time)
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("onEventDuration", eventId, label, time);
        }
    }

    /// <summary>
    /// 把缓存中的日志发送至服务器
    /// 
    /// 特点：开发者调用此方法会把本次启动周期中积累到缓存中的错误、自定义事件、播放器统计信息即时发送到服务端。
    /// </summary>
    public static void Flush()
    {
        init();
        if (statis != null)
        {
            statis.CallStatic("flush");
        }
    }

    /// <summary>
    /// 停止的时候，结束一个会话，以便SDK接下去发送更新
    /// </summary>
    public static void OnDestroy()
    {
        // This is a static method on a plain class, not a Unity lifecycle message, so callers must
        // invoke it explicitly.
        init();
        if (statis != null)
        {
            statis.CallStatic("onDestroy");
        }
    }
}
