using System.Collections.Generic;

/// <summary>
/// The resource packs (their table is PakResConfig's): which pack holds a media path, the
/// downloads and what they deliver, the unpacking queue's feed and the slice download dialog.
/// </summary>
public class PakManager
{
    public PakManager() { }
    private static PakManager instance_ = new PakManager();
    public static PakManager Instance
    {
        get
        {
            return instance_;
        }
    }

    //下载结果, 可能来自别的线程, 由Update处理
    List<MWWWDownloadInfo> deliveredQueue_ = new List<MWWWDownloadInfo>();
    object deliveredSync_ = new object();

    /// <summary>
    /// Slices waiting to unpack. They go through ZipEventQueueManager.UnZip, which does not count
    /// StartGame's wait, only when a slot is free; full packs take its counted wait queue.
    /// </summary>
    List<PakResConfig> sliceUnZipQueue_ = new List<PakResConfig>();

    /// <summary>
    /// The packs of a type (1 full pack, 2 slice) in uiIndex_ order.
    /// </summary>
    public List<PakResConfig> GetSortedList(int pakType)
    {
        List<PakResConfig> list = new List<PakResConfig>();
        foreach (PakResConfig cf in PakResConfig.dict_.Values)
        {
            if (cf.type_ == pakType)
            {
                list.Add(cf);
            }
        }
        list.Sort((a, b) => a.uiIndex_.CompareTo(b.uiIndex_));
        return list;
    }

    public PakResConfig GetPakResConfigByName(string name)
    {
        PakResConfig cf;
        PakResConfig.dict_.TryGetValue(name, out cf);
        return cf;
    }

    /// <summary>
    /// The first pack of the type whose index holds the path, or null.
    /// </summary>
    private PakResConfig FindZipName(int pakType, string path)
    {
        List<PakResConfig> list = GetSortedList(pakType);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Contains(path))
            {
                return list[i];
            }
        }
        return null;
    }

    public PakResConfig FindZipName_ByMp4(int pakType, string path)
    {
        return FindZipName(pakType, UIManager.GetMp4ResPath(path));
    }

    public PakResConfig FindZipName_ByOggTouch(int pakType, string oggName)
    {
        return FindZipName(pakType, "Ogg_Touch/" + oggName + ".ogg");
    }

    public PakResConfig FindZipName_ByOggTalk(int pakType, string clothingDir, string oggName)
    {
        return FindZipName(pakType, "Ogg_Talk/" + clothingDir + "/" + oggName + ".ogg");
    }

    public PakResConfig FindZipName_ByTalkMp3_GirlActive(int pakType, string bigId, string audioPath)
    {
        return FindZipName(pakType, "TalkMp3/GirlActive/" + bigId + "/" + audioPath + ".bundle");
    }

    public PakResConfig FindZipName_ByTalkMp3_ManActive(int pakType, string audioName)
    {
        return FindZipName(pakType, "TalkMp3/ManActive/" + audioName + ".bundle");
    }

    public PakResConfig FindZipName_ByTouchScreenMp3(int pakType, string mp3Name)
    {
        return FindZipName(pakType, "TouchScreenMP3/" + mp3Name + ".bundle");
    }

    public PakResConfig FindZipName_ByLockImage(int pakType, string imagePath)
    {
        return FindZipName(pakType, "LockImage/" + imagePath + ".bundle");
    }

    /// <summary>
    /// Downloads every full pack that is not shipped and not here yet.
    /// </summary>
    public void DownLoadAll()
    {
        RegisterAsyncDownLoadCallBack();
        List<PakResConfig> list = GetSortedList(1);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].DownLoad();
        }
    }

    /// <summary>
    /// Listens to the downloaders' results; registering again changes nothing.
    /// </summary>
    public void RegisterAsyncDownLoadCallBack()
    {
        AndroidDownloadUtils.onResultCallBack_ -= OnAsyncDownLoadResult;
        AndroidDownloadUtils.onResultCallBack_ += OnAsyncDownLoadResult;
#if UNITY_IPHONE
        IPhoneDownloadUtils.onResultCallBack_ -= OnAsyncDownLoadResult;
        IPhoneDownloadUtils.onResultCallBack_ += OnAsyncDownLoadResult;
#endif
    }

    private void OnAsyncDownLoadResult(MWWWDownloadInfo[] infos)
    {
        lock (deliveredSync_)
        {
            deliveredQueue_.AddRange(infos);
        }
    }

    /// <summary>
    /// Queues a pack whose zip is at hand for unpacking.
    /// </summary>
    public void UnZip(PakResConfig cf)
    {
        if (cf.IsPak())
        {
            ZipEventQueueManager.Instance.EnqueueWaitForUnZip(cf.name_);
        }
        else if (!sliceUnZipQueue_.Contains(cf))
        {
            sliceUnZipQueue_.Add(cf);
        }
    }

    /// <summary>
    /// Each frame (before ZipEventQueueManager.Update): takes in the delivered download results and
    /// starts a waiting slice's unpacking when a slot is free.
    /// </summary>
    public void Update()
    {
        MWWWDownloadInfo[] delivered;
        lock (deliveredSync_)
        {
            delivered = deliveredQueue_.ToArray();
            deliveredQueue_.Clear();
        }
        for (int i = 0; i < delivered.Length; i++)
        {
            foreach (PakResConfig cf in PakResConfig.dict_.Values)
            {
                cf.OnDownLoadResult(delivered[i]);
            }
        }

        while (sliceUnZipQueue_.Count > 0 && !ZipEventQueueManager.Instance.IsUnZipingQueueFull())
        {
            PakResConfig cf = sliceUnZipQueue_[0];
            sliceUnZipQueue_.RemoveAt(0);
            ZipEventQueueManager.Instance.UnZip(cf);
        }
    }

    /// <summary>
    /// Opens the modal download dialog for the pack and downloads it; onUnZipFinish runs once it is
    /// unpacked. While the dialog is open for one pack, another request is ignored.
    /// </summary>
    public void ShowDownLoadSliceDlg(PakResConfig cf, UI_DownLoadSlicePanel.UnZipFinishDelegate onUnZipFinish = null)
    {
        UI_DownLoadSlicePanel panel = UIManager.Instance.downLoadSliceModalPanel_;
        if (panel.gameObject.activeSelf && panel.currentConfig_ != null)
        {
            return;
        }
        panel.currentConfig_ = cf;
        panel.onUnZipFinish_ = onUnZipFinish;
        panel.Show();

        RegisterAsyncDownLoadCallBack();
        cf.DownLoad();
    }
}
