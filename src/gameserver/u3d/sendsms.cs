using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace gameserver.u3d
{
    /// <summary>
    /// Stands in for the game's server: records the pay SMS the game sent (sendsms!record), as SmsUtils
    /// reads the answer. SecurityPrefs "&lt;app&gt;_sms_records": the send times, "time,time,".
    /// </summary>
    public class sendsms
    {
        //sendsms!record.jsp?recordTime=<java毫秒>
        //返回值：SUCCESS（已记录，客户端删除待提交记录），参数错误时 FAILURE
        public static Byte[] record(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            long time;
            if (!long.TryParse(VirtualServerUtils.GetParamValue("recordTime", requestHeader, postData), out time)) {
                return Encoding.UTF8.GetBytes("FAILURE");
            }
            String records = SecurityPrefs.GetString(appname + "_sms_records", String.Empty);
            if (!("," + records).Contains("," + time + ",")) {
                SecurityPrefs.SetString(appname + "_sms_records", records + time + ",");
                SecurityPrefs.Save();
            }
            return Encoding.UTF8.GetBytes("SUCCESS");
        }
    }
}
