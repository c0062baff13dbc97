/*
 * Holds two static helpers for the payment code. `JavaDateUtils` converts between `DateTime` and
 * millisecond counts since 1970. `PayConfUtils` lazily loads a JSON resource of billing entries
 * into a dictionary keyed by billing id, then maps each id to the product key of a given payment
 * platform and back.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 日期转换工具
/// </summary>
public class JavaDateUtils
{
    /// <summary>
    /// 将dateTime转成Java记录的时间数(1970年)
    /// 以下方法顺延,表示Java时间记录转成C#时间记录
    /// System.DateTime.Add(new TimeSpan(milliSecondTime*10000)).ToLocalTime()
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
    public static long ConverDateTimeToJavaMilliSecond(System.DateTime dateTime)
    {
        //C#与Java的时间记录差数
        System.DateTime a = new System.DateTime(1601, 1, 1, 0, 0, 0, 0);
        System.DateTime b = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The offset is the FILETIME value of 1970-01-01 in milliseconds; the FILETIME of
        // 1601-01-01 itself is zero.
        long c = (b.ToFileTimeUtc() - a.ToFileTimeUtc()) / 10000;
        // `ToFileTime` converts to UTC before counting, so the result is UTC milliseconds since
        // 1970; for example, 1970-01-01 00:00 UTC gives 0.
        return (dateTime.ToFileTime() / 10000 - c);
    }

    public static DateTime ConvertJavaMiliSecondToDateTime(long javaMS)
    {
        DateTime javaDt = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Milliseconds times 10000 gives ticks, added to the UTC epoch and returned as local time,
        // e.g. 0 gives 1970-01-01 00:00 UTC in local form.
        DateTime dt = javaDt.Add(new TimeSpan(javaMS * 10000)).ToLocalTime();
        return dt;
    }
}
/// <summary>
/// 支付配置工具
/// </summary>
public class PayConfUtils
{
    /// <summary>
    /// Filled once by `Init`; an empty dictionary is treated as "not loaded".
    /// </summary>
    private static Dictionary<string, PayConf> dic = new Dictionary<string, PayConf>();

    /// <summary>
    /// 支付计费配置实体
    /// </summary>
    public class PayConf
    {
        public string id;
        public string v5;
        public string ipay;
        public string google;
        public string m91;
        public string cmccmm;
        public string cooguo;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        // A non-empty dictionary means loading is done; if the resource was missing, each later
        // call tries to load it again.
        if (dic.Count > 0)
        {
            //已经初始化过了
            return;
        }
        TextAsset ta = (TextAsset)Resources.Load("PAY_CONF", typeof(TextAsset));
        if (ta != null)
        {
            // The resource must be a JSON array; each element is converted to a PayConf.
            JsonData data = MyJson.ToObject(ta.text);
            PayConf conf = null;
            for (int i = 0; i < data.Count; i++)
            {
                JsonData d = data[i];
                conf = MyJson.ToObject<PayConf>(d.ToJson());
                // `Add` throws on a duplicate id, leaving only the entries added before it.
                dic.Add(conf.id, conf);
            }
        }
    }

    /// <summary>
    /// 获取当前支付平台的支付Key
    /// </summary>
    /// <param name="id">计费Id</param>
    /// <returns></returns>
    public static string GetPayKey(string id)
    {
        return GetPayKey(ADKey.payPlatform, id);
    }


    /// <summary>
    /// 指定支付平台,获取支付Key
    /// </summary>
    /// <param name="payPlatform">支付平台</param>
    /// <param name="id">计费ID</param>
    /// <returns></returns>
    public static string GetPayKey(ADUtils.PayPlatform payPlatform, string id)
    {
        Init();
        if (dic.ContainsKey(id))
        {
            PayConf conf = dic[id];
            string payKey = null;
            // Platforms with no case here leave payKey null and fall through to the id fallback
            // below.
            switch (payPlatform)
            {
                case ADUtils.PayPlatform.M91:
                    payKey = conf.m91;
                    break;
                case ADUtils.PayPlatform.IAppPay:
                    payKey = conf.ipay;
                    break;
                case ADUtils.PayPlatform.GooglePay:
                    payKey = conf.google;
                    break;
                case ADUtils.PayPlatform.V5:
                    payKey = conf.v5;
                    break;
                case ADUtils.PayPlatform.CMCC_MM:
                    payKey = conf.cmccmm;
                    break;
                case ADUtils.PayPlatform.Cooguopay:
                    payKey = conf.cooguo;
                    break;
            }
            if (payKey == null || payKey.Length == 0)
            {
                // An empty or missing platform key falls back to the billing id itself.
                payKey = conf.id;
            }
            return payKey;
        }
        // An id not in the configuration is returned unchanged, e.g. "x" gives "x".
        return id;
    }
    /// <summary>
    /// 根据支付Key获取计费Id
    /// </summary>
    /// <param name="payKey">支付Key</param>
    /// <returns></returns>
    public static string GetIdByPayKey(string payKey)
    {
        Init();
        // Does a linear search for the current platform only; the first entry whose field matches
        // wins.
        Dictionary<string, PayConf>.ValueCollection vs = dic.Values;
        if (ADKey.payPlatform == ADUtils.PayPlatform.GooglePay)
        {
            foreach (var item in vs)
            {
                if (item.google == payKey)
                {
                    return item.id;
                }
            }
        }
        else if (ADKey.payPlatform == ADUtils.PayPlatform.IAppPay)
        {
            foreach (var item in vs)
            {
                if (item.ipay == payKey)
                {
                    return item.id;
                }
            }
        }
        else if (ADKey.payPlatform == ADUtils.PayPlatform.V5)
        {
            foreach (var item in vs)
            {
                if (item.v5 == payKey)
                {
                    return item.id;
                }
            }
        }
        else if (ADKey.payPlatform == ADUtils.PayPlatform.M91)
        {
            foreach (var item in vs)
            {
                if (item.m91 == payKey)
                {
                    return item.id;
                }
            }
        }

        // Returned when nothing matches, and for CMCC_MM, Cooguopay and any other platform not
        // checked above.
        return string.Empty;
    }
}
