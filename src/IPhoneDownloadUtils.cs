#if UNITY_IPHONE
/// <summary>
/// The iOS twin of AndroidDownloadUtils: the download results' channel there.
/// </summary>
public static class IPhoneDownloadUtils
{
    public static AndroidDownloadUtils.ResultCallBack onResultCallBack_;

    public static void U3dRaiseResultCallBack(MWWWDownloadInfo[] infos)
    {
        AndroidDownloadUtils.ResultCallBack cb = onResultCallBack_;
        if (cb != null)
        {
            cb(infos);
        }
    }
}
#endif
