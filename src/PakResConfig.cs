using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

///////////////////////////////////////////////////////////// table name： PakResConfig
/// <summary>
/// One resource pack: a full pack (type 1) or a slice (type 2, a part of a full pack fetched alone
/// when its media is needed). A pack is a zip, shipped in StreamingAssets/paks/ or downloaded from
/// the game server's downloads/paks/, and is used unpacked in persistentDataPath/&lt;name&gt;/; that
/// folder is its saved state. contents_ is its index: the paths or folder prefixes it holds.
/// State: 1 = being downloaded or unpacked, 2 = unpacked and usable, 3 = not here (to download).
/// </summary>
public class PakResConfig
{
    public const string ConfigFileName = "PakResConfig";

    public string name_ = string.Empty;
    public int type_;                       //1 整包, 2 分片
    public int uiIndex_;                    //下载面板图标 uiIndex_/100-1, 也是排序
    public float volumeSize_;               //MB
    public bool inStreamingAssets_;         //随安装包发布, 启动时解压
    public string[] contents_ = new string[0];

    public float downLoadProgress_;

    private int state_ = 3;
    private MWWW mwww_;                     //正在进行的下载, 取消或结束后为null

    public static Dictionary<string, PakResConfig> dict_ = new Dictionary<string, PakResConfig>();

    /// <summary>
    /// Reads the table, then sets each pack's state from the disk: its folder there means usable; a
    /// zip at hand (shipped, or downloaded before an unpack was cut off) is queued for unpacking,
    /// and the first full pack starts at once, so StartGame.WaitForGoodConfig counts it from here.
    /// </summary>
    public static void Load()
    {
        Dictionary<string, PakResConfig> old = new Dictionary<string, PakResConfig>(dict_);
        ClearAll();

        string txtContent = ConfigUtil.GetConfigText(ConfigFileName);
        StringReader sr = new StringReader(txtContent);

        string readLine = sr.ReadLine();
        readLine = sr.ReadLine();
        while (readLine != null)
        {
            string[] cStr = readLine.Split('\t');
            if (cStr.Length < 6)
            {
                readLine = sr.ReadLine();
                continue;
            }

            PakResConfig cfg = new PakResConfig();
            int index = -1;
            index++; cfg.name_ = cStr[index].Trim();
            index++; cfg.type_ = ConfigUtil.ToInt32(cStr[index]);
            index++; cfg.uiIndex_ = ConfigUtil.ToInt32(cStr[index]);
            index++; cfg.volumeSize_ = ConfigUtil.ToFloat(cStr[index]);
            index++; cfg.inStreamingAssets_ = ConfigUtil.ToBool(cStr[index]);
            index++; cfg.contents_ = cStr[index].Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            // A pack still being fetched or unpacked keeps its object: the pending work reports to it.
            PakResConfig busy;
            if (old.TryGetValue(cfg.name_, out busy) && busy.state_ == 1)
            {
                cfg = busy;
            }
            else
            {
                cfg.InitState();
            }
            dict_[cfg.name_] = cfg;
            readLine = sr.ReadLine();
        }

        ZipEventQueueManager.Instance.Update();
    }

    public static void ClearAll()
    {
        dict_.Clear();
    }

    private void InitState()
    {
        if (Directory.Exists(UnZipDir))
        {
            state_ = 2;
        }
        else if (File.Exists(ZipPath))
        {
            state_ = 1;
            PakManager.Instance.UnZip(this);
        }
        else
        {
            state_ = 3;
        }
    }

    public string ZipPath
    {
        get
        {
            if (inStreamingAssets_)
            {
                return Path.Combine(Application.streamingAssetsPath, "paks", name_ + ".zip");
            }
            return Path.Combine(Application.persistentDataPath, name_ + ".zip");
        }
    }

    public string UnZipDir
    {
        get { return Path.Combine(Application.persistentDataPath, name_); }
    }

    public string DownLoadUrl
    {
        get { return MWWW.SERVERADDR + "downloads/paks/" + name_ + ".zip"; }
    }

    public int GetState()
    {
        return state_;
    }

    /// <summary>
    /// Usable (2) holds only when the unpacked folder is there; a failed unpack falls back to 3.
    /// </summary>
    public void SetState(int state)
    {
        state_ = (state == 2 && !Directory.Exists(UnZipDir)) ? 3 : state;
    }

    public bool IsPak()
    {
        return type_ == 1;
    }

    public bool IsSlice()
    {
        return type_ == 2;
    }

    public bool IsInStreamAssetsPath()
    {
        return inStreamingAssets_;
    }

    public bool GetCanAccess()
    {
        return state_ == 2;
    }

    /// <summary>
    /// Whether the pack's index holds the path (e.g. "MP4/video_01.mp4").
    /// </summary>
    public bool Contains(string path)
    {
        for (int i = 0; i < contents_.Length; i++)
        {
            if (path.StartsWith(contents_[i], StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A request that reads one file of the unpacked pack.
    /// </summary>
    public MWWW GetMWWW(string path)
    {
        return MWWW.Request("file://" + Path.GetFullPath(Path.Combine(UnZipDir, path)), null);
    }

    /// <summary>
    /// Fetches the zip from the game server into persistentDataPath. The result goes through
    /// AsyncDownloadRecord to the download listeners, and PakManager.Update takes it in.
    /// </summary>
    public void DownLoad()
    {
        if (inStreamingAssets_ || state_ != 3)
        {
            return;
        }
        LConsole.Log("下载资源包 : " + name_);
        state_ = 1;
        downLoadProgress_ = 0;
        MWWW w = MWWW.Request(DownLoadUrl, null);
        mwww_ = w;
        w.RegisterOnResultByte(delegate(byte[] data, string url)
        {
            if (w != mwww_)
            {
                return;
            }
            try
            {
                File.WriteAllBytes(ZipPath, data);
            }
            catch (Exception e)
            {
                LConsole.LogError("资源包写入失败 : " + name_ + ", " + e.Message);
                w.http.mCurrentStatus = MWWWStatus.STATUS_FAILED;
                w.http.mStatusReason = MWWWStatus.Reason.ERROR_FILE_ERROR;
            }
            AsyncDownloadRecord.Add(w.http);
        });
        w.RegisterOnError(delegate(string error, string url)
        {
            if (w == mwww_)
            {
                AsyncDownloadRecord.Add(w.http);
            }
        });
        w.Begin();
    }

    /// <summary>
    /// Takes in one delivered download result (on the frame loop). Success queues the unpacking;
    /// failure drops the download and tells the slice dialog that waits for this pack.
    /// </summary>
    public void OnDownLoadResult(MWWWDownloadInfo info)
    {
        if (mwww_ == null || info.requesturi != DownLoadUrl)
        {
            return;
        }
        if (info.total_size > 0)
        {
            downLoadProgress_ = (float)info.bytes_so_far / info.total_size;
        }
        if (info.status == MWWWStatus.STATUS_SUCCESSFUL)
        {
            mwww_ = null;
            PakManager.Instance.UnZip(this);
        }
        else if (info.status == MWWWStatus.STATUS_FAILED)
        {
            MWWW failed = mwww_;
            CancelDownLoad();
            if (Player.Instance.isInMainScene_ && UIManager.Instance.downLoadSliceModalPanel_.currentConfig_ == this)
            {
                UIManager.Instance.downLoadSliceModalPanel_.OnSliceDownLoadStatus(info.status, failed);
            }
        }
    }

    /// <summary>
    /// Drops a running download: its result is then ignored and the pack is to download again. An
    /// unpacking already queued goes on.
    /// </summary>
    public void CancelDownLoad()
    {
        if (mwww_ == null)
        {
            return;
        }
        LConsole.Log("取消下载资源包 : " + name_);
        mwww_ = null;
        state_ = 3;
        downLoadProgress_ = 0;
    }

    /// <summary>
    /// Unpacks the zip into a temporary folder renamed to UnZipDir at the end, so a cut-off unpack
    /// never passes for a done one; a downloaded zip is deleted afterwards. Runs on the caller's
    /// thread and reports to ZipEventQueueManager, whose Update finishes it.
    /// </summary>
    public void UnZipAfterDownLoadFromServer()
    {
        string tmpDir = UnZipDir + ".tmp";
        try
        {
            if (Directory.Exists(tmpDir))
            {
                Directory.Delete(tmpDir, true);
            }
            new FastZip().ExtractZip(ZipPath, tmpDir, null);
            if (Directory.Exists(UnZipDir))
            {
                Directory.Delete(UnZipDir, true);
            }
            Directory.Move(tmpDir, UnZipDir);
            LConsole.Log("资源包解压完成 : " + name_);
        }
        catch (Exception e)
        {
            LConsole.LogError("资源包解压失败 : " + name_ + ", " + e.Message);
        }
        if (!inStreamingAssets_ && File.Exists(ZipPath))
        {
            File.Delete(ZipPath);
        }
        ZipEventQueueManager.Instance.EnqueueUnZipFinish(name_);
    }
}
