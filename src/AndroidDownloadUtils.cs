/// <summary>
/// The download results' channel on Android: the downloader (MWWW, through AsyncDownloadRecord)
/// raises each result and the registered listeners (PakManager) take it.
/// </summary>
public static class AndroidDownloadUtils
{
    public delegate void ResultCallBack(MWWWDownloadInfo[] infos);

    public static ResultCallBack onResultCallBack_;

    public static void U3dRaiseResultCallBack(MWWWDownloadInfo[] infos)
    {
        ResultCallBack cb = onResultCallBack_;
        if (cb != null)
        {
            cb(infos);
        }
    }
}
