/*
 * Plays Ogg clips on a MobileMovieTexture, either straight from a path or from a byte range inside
 * a pak archive. Touch and talk requests look up a pak config with the argument 1 first. If that
 * config is not accessible, they retry with 2, and if that one is not accessible either they show
 * a download dialog instead of playing. An accessible config gives an MWWW reader that reports the
 * clip's offset and size through OnResultOffsetSize, and PlayOffset then plays that range. The
 * loop flag is kept in g_Loop_ between the request and that callback.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
    public MobileMovieTexture mobileMovieTexture;

    public GameObject textureObj;
	
	[HideInInspector]
	public bool isTestSpeed_;

    void Start()
    {
        // Subscribes the empty handler at start, so mobileMovieTexture must already be assigned in
        // the inspector when Start runs.
        AddFinishDelegate(OnFinished);
    }
	

    /// <summary>
    /// Adds to the texture's multicast onFinished event; adding the same handler twice makes it run
    /// twice per finish.
    /// </summary>
    public void AddFinishDelegate(MobileMovieTexture.OnFinished func)
    {
        mobileMovieTexture.onFinished += func;
    }
    
    void OnFinished(MobileMovieTexture sender)
    {

    }


    public bool IsPlaying
    {
        get { return mobileMovieTexture.isPlaying; }
    }
    /// <summary>
    /// 触屏用
    /// </summary>
    /// <param name="touchOggName"></param>
    public void PlayOggTouch(string touchOggName)
    {
        PlayOggTouch(touchOggName, false);
    }

	/// <summary>
	/// Loop flag written by each PlayOggTouch/PlayOggTalk call and read later by PlayOffset when
	/// the offset callback arrives, so a newer request changes the loop setting used for an older
	/// one still pending.
	/// </summary>
	bool g_Loop_;
	/// <summary>
	/// 触屏用
	/// </summary>
	/// <param name="touchOggName"></param>
	/// <param name="loop"></param>
    public void PlayOggTouch(string touchOggName, bool loop)
    {
		g_Loop_ = loop;

		LConsole.LogError("触屏ogg ： " + touchOggName);
        PakResConfig pakCf = PakManager.Instance.FindZipName_ByOggTouch(1, touchOggName);

		if(pakCf != null)
		{
			LConsole.LogError("触屏ogg pak GetCanAccess : " + pakCf.GetCanAccess().ToString());
            if (pakCf.GetCanAccess())
            {
				load_ogg_touch(pakCf, touchOggName);
            }else
			{
				// The first config exists but is not accessible, so the same name is looked up
				// again with 2, which the logs call the slice.
				PakResConfig pakCfSlice = PakManager.Instance.FindZipName_ByOggTouch(2, touchOggName);
                if (pakCfSlice != null)
                {
					LConsole.LogError("触屏ogg slice GetCanAccess : " + pakCfSlice.GetCanAccess().ToString());
                    if (pakCfSlice.GetCanAccess())
                    {
                        load_ogg_touch(pakCfSlice, touchOggName);
                    }else
					{
						// Neither config is accessible: only the download dialog is shown, nothing
						// plays, and the request is not retried here.
						PakManager.Instance.ShowDownLoadSliceDlg(pakCfSlice);
					}
                }else
				{
					LConsole.LogError("ogg touch， 找不到分片 ： " + touchOggName);
				}
			}
		}else
		{
			LConsole.LogError("zip文件里找不到ogg touch ： " + touchOggName);
		}
    }

	private void load_ogg_touch(PakResConfig pakCf, string touchOggName)
	{
		// Archive-relative path, e.g. touchOggName "a" gives "Ogg_Touch/a.ogg".
		string path = "Ogg_Touch/" + touchOggName + ".ogg";
                
        MWWW mWWW = pakCf.GetMWWW(path);
        // The callback is registered before Begin so it is already attached when the offset and
        // size are reported.
        mWWW.RegisterOnResultOffsetSize(OnResultOffsetSize);
        mWWW.Begin();
		
		LConsole.Log("load_ogg_touch, resPath : " + path);
	}

    /// <summary>
    /// talk播放口型绝大部分都需要加载分片。所以我们不能使用resource.load的方法
    /// </summary>
    /// <param name="talkOggName"></param>
    public void PlayOggTalk(string clothingDir, string talkOggName)
    {
        PlayOggTalk(clothingDir, talkOggName, false);
    }

	public void PlayOggTalk(string clothingDir, string talkOggName, bool loop)
	{
		g_Loop_ = loop;
		
		// talkOggName must be an integer string, or int.Parse throws. Values are bucketed: 3 or
		// less (including negatives) becomes 3, 4 to 6 becomes 6, anything above 6 becomes 10;
		// e.g. "5" becomes "6".
		int i = int.Parse(talkOggName);
		if(i <= 3)
		{
			i = 3;
		}
		else if(i <= 6)
		{
			i = 6;
		}
		else
		{
			i = 10;
		}
		talkOggName = i.ToString();
		
        PakResConfig pakCf_Talk = PakManager.Instance.FindZipName_ByOggTalk(1, clothingDir, talkOggName);
		if(pakCf_Talk != null)
		{
            if (pakCf_Talk.GetCanAccess())
            {
                load_ogg_talk(pakCf_Talk, clothingDir, talkOggName);
            }
            else
            {
                // If this lookup returns null, nothing is logged or played.
                PakResConfig pakCfSlice_Talk = PakManager.Instance.FindZipName_ByOggTalk(2, clothingDir, talkOggName);
                if (pakCfSlice_Talk != null)
                {
                    if (pakCfSlice_Talk.GetCanAccess())
                    {
                        load_ogg_talk(pakCfSlice_Talk, clothingDir, talkOggName);
                    }else
					{
						PakManager.Instance.ShowDownLoadSliceDlg(pakCfSlice_Talk);
					}
                }
            }
		}else
		{
			LConsole.LogError("zip文件里找不到ogg talk ： " + talkOggName);
		}
	}

    void load_ogg_talk(PakResConfig pakCf, string clothingDir, string talkOggName)
    {
		// e.g. clothingDir "c1" and talkOggName "6" give "Ogg_Talk/c1/6.ogg".
		string path = "Ogg_Talk" + "/" + clothingDir  + "/" + talkOggName + ".ogg";
                
        MWWW mWWW = pakCf.GetMWWW(path);
        mWWW.RegisterOnResultOffsetSize(OnResultOffsetSize);
        mWWW.Begin();
    }

    /// <summary>
    /// Shared result handler for both touch and talk loads; it forwards only path, offset and size.
    /// </summary>
    private void OnResultOffsetSize(string path, int offset, int size, string www)
    {
        LConsole.Log("MoviePlayer OnResultOffsetSize." + path + ",offset:" + offset + ",size:" + size);

        PlayOffset(path, offset, size);
    }

    /// <summary>
    /// Plays only the reported byte range of the archive, with the loop flag as it stands when the
    /// callback fires.
    /// </summary>
    private void PlayOffset(string path, int offset, int size)
    {
		LConsole.Log("PlayOffset g_Loop_  1 : " + g_Loop_ + ", path : " + path + ", offset : " + offset + ", size : " + size);
        mobileMovieTexture.Path = path;
		mobileMovieTexture.Play(offset, size, g_Loop_);
		
		LConsole.Log("PlayOffset g_Loop_  2 : " + g_Loop_ + ", path : " + path + ", offset : " + offset + ", size : " + size);
    }

    public void Play(string path)
    {
        Play(path, false);
    }
    /// <summary>
    /// Direct playback sets the texture's Loop property and plays the whole file; g_Loop_ is not
    /// used or changed.
    /// </summary>
    public void Play(string path, bool loop)
    {
        mobileMovieTexture.Loop = loop;
        mobileMovieTexture.Path = path;
        mobileMovieTexture.Play();
    }

    public void Stop()
    {
        mobileMovieTexture.Stop();
    }

    public bool Pause
    {
        get
        {
            return mobileMovieTexture.pause;
        }
        set
        {
            mobileMovieTexture.pause = value;
        }
    }
}
