using UnityEngine;
using LitJson;
using JsonFx.Json;
using net.zalritra.util;
using System.Collections.Generic;

public class AsyncDownloadRecord : MonoBehaviour {

    static readonly string TAG = "AsyncDownloadRecord";

    public static void Add(MWWWDownloadInfo info)
    {
        MWWWDownloadInfo[] infos = AsyncDownloadRecord.GetListByUrls();

        foreach (MWWWDownloadInfo i in infos)
        {
            if (i.requesturi == info.requesturi) return;
        }

        MWWWDownloadInfo[] upinfos = new MWWWDownloadInfo[infos.Length + 1];

        infos.CopyTo(upinfos, 0);
        upinfos[infos.Length] = info;

        if (Logger.isDebug)
            Logger.D(TAG, info);


        PlayerPrefs.SetString(AsyncDownloadRecord.TAG, JsonFx.Json.JsonWriter.Serialize(upinfos));
    }

    /**
     * 添加更新记录 
     **/
    public static void Add(Http http)
    {
        MWWWDownloadInfo info = new MWWWDownloadInfo();
        info.status = http.mCurrentStatus;
        info.requesturi = http.url;
        info.total_size = http.mTotalBytes;
        info.bytes_so_far = http.mCurrentBytes;

        AsyncDownloadRecord.Add(info);

        AndroidDownloadUtils.U3dRaiseResultCallBack(new MWWWDownloadInfo[] { info });
#if UNITY_IPHONE
        IPhoneDownloadUtils.U3dRaiseResultCallBack(new MWWWDownloadInfo[] { info });
#endif
    }

    public static MWWWDownloadInfo[] GetListByUrls(params string[] urls)
    {
        string json = PlayerPrefs.GetString(AsyncDownloadRecord.TAG, string.Empty);
        if (Logger.isDebug) Logger.D(TAG, json);
        if (json != string.Empty)
        {
            MWWWDownloadInfo[] array = JsonMapper.ToObject<MWWWDownloadInfo[]>(json);
            if (urls.Length > 0)
            {
                List<MWWWDownloadInfo> infos = new List<MWWWDownloadInfo>();

                foreach (MWWWDownloadInfo info in array)
                {
                    for (int i = 0; i < urls.Length; i++)
                    {
                        if (info.requesturi == urls[i])
                        {
                            infos.Add(info);
                        }
                    }
                }

                return infos.ToArray();

            }
            return array;
        }
        return new MWWWDownloadInfo[0];


    }
}
