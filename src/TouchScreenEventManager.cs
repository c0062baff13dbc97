/*
 * Turns a touch event type into a reaction. Each config of that type whose Verify passes plays its
 * ogg clip and, if it names one, an mp3 taken from an asset bundle. A bundle comes from the cache,
 * or it is loaded from a pak found with argument 1. If that pak exists but can't be accessed, a
 * pak found with argument 2 is tried. While a bundle loads, its path sits in a loading set that
 * blocks duplicate requests, and the loaded bundle is cached under that same path. The mp3 delay
 * reaches the playback step through the shared field __g_mp3_delay_time__. A delay of zero or less
 * plays the clip at once; any other delay schedules a one-shot Timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LoveGirl;
using System.IO;


public class TouchScreenEventManager
{
    public TouchScreenEventManager()
    {

    }

    /// <summary>
    /// Recomputed for every verified config; it is true only for the Event_Void type. If no config
    /// verifies, it keeps its earlier value.
    /// </summary>
    public bool isStandBy_ = false;

    private static TouchScreenEventManager instance_ = null;
    public static TouchScreenEventManager Instance
    {
        get
        {
            if ( instance_ == null )
            {
                instance_ = new TouchScreenEventManager();
            }
            return instance_;
        }
    }

    public List<int> eventIdList_ = new List<int>();

    public void PushEvent_ByType( int eventTypeId )
    {
        PushEvent_ByType( eventTypeId, true );
    }
    /// <summary>
    /// Every verified config of the type is pushed, so one call can start several ogg plays and mp3
    /// loads in turn.
    /// </summary>
    public void PushEvent_ByType( int eventTypeId, bool willStandByLoop )
    {
        List<GirlEventConfig> eventCfList = GirlEventConfig.GetByTypeId( eventTypeId );
        for ( int i = 0; i < eventCfList.Count; i++ )
        {
            GirlEventConfig eventCf = eventCfList[i];
            if ( eventCf.Verify() )//满足条件的事件，将被推入事件列表
            {
                //判断当前是否为待机时间
                if ( eventTypeId == (int)TouchScreenEventConfig.EventType.Event_Void )
                {
                    isStandBy_ = true;
                }
                else
                {
                    isStandBy_ = false;
                }

                PushEvent_ById( eventCf.id_.Value, willStandByLoop );

            }
        }
    }
    private void PushEvent_ById( int eventId, bool willStandByLoop )
    {
        GirlEventConfig eventCf = GirlEventConfig.dict_[eventId];

        // Only standby events may loop; every other event plays its ogg once, whatever the caller
        // asked.
        if ( isStandBy_ )
        {
            PlayGirlOgg( eventCf.OggPath, willStandByLoop );//eventCf.OggPath这个字符串没有包含ogg后缀
        }
        else
        {
            PlayGirlOgg( eventCf.OggPath, false );//eventCf.OggPath这个字符串没有包含ogg后缀
        }

        // An empty Mp3Path means the event has no extra sound, and only the ogg plays.
        if ( eventCf.Mp3Path != string.Empty )
        {
            LConsole.Log( "触屏mp3 ： " + eventCf.Mp3Path );
            string mp3Name = eventCf.Mp3Path;             //置入不同的模式包，所以需要区分包名

            // This relative path is the key for both the cache and the loading set. It matches
            // what OnAssetBundle_mp3 rebuilds from the load URL.
            string touchMp3Path = "TouchScreenMP3/" + mp3Name + ".bundle";


            // Set before either branch because OnAssetBundle_mp3 reads the delay from this field,
            // not from a parameter.
            this.__g_mp3_delay_time__ = eventCf.mp3DelayTime_;
            if ( touchMp3AssetBundleCache_.ContainsKey( touchMp3Path ) )
            {
                LConsole.Log( "从缓存读取播放触屏mp3 : " + touchMp3Path );
                // An empty url tells OnAssetBundle_mp3 that the bundle is already cached, so it
                // skips the cache step.
                this.OnAssetBundle_mp3( touchMp3AssetBundleCache_[touchMp3Path], string.Empty );
            }
            else
            {
                // A bundle that is already loading is not requested twice. Its sound is skipped
                // for this event; the load plays with the delay of the event that started it.
                if ( touchMp3AssetBundelLoadingSet_.Contains( touchMp3Path ) )
                {
                    LConsole.Log( "触屏MP3正在加载 : " + touchMp3Path );
                    return;
                }

                // Marked before the pak lookup. Every branch that starts no load removes the mark,
                // so a later event can try again.
                touchMp3AssetBundelLoadingSet_.Add( touchMp3Path );

                PakResConfig pakCf = PakManager.Instance.FindZipName_ByTouchScreenMp3( 1, mp3Name );
                if ( pakCf != null )
                {
                    LConsole.Log( "触屏mp3 GetCanAccess : " + pakCf.GetCanAccess() );
                    if ( pakCf.GetCanAccess() )//可访问
                    {
                        this.load_touch_mp3_from_pak( mp3Name, pakCf );
                    }
                    else//不可访问，看下商城包可访问不
                    {
                        // Reached only when the first pak exists but can't be accessed; a missing
                        // first pak goes straight to the error below.
                        PakResConfig pakCfWxh = PakManager.Instance.FindZipName_ByTouchScreenMp3( 2, mp3Name );
                        {
                            if ( pakCfWxh != null )
                            {
                                if ( pakCfWxh.GetCanAccess() )//可访问
                                {
                                    this.load_touch_mp3_from_pak( mp3Name, pakCfWxh );
                                }
                                else
                                {
                                    touchMp3AssetBundelLoadingSet_.Remove( touchMp3Path );
                                    // The path is unmarked before the dialog opens, so the next
                                    // event after a download can start its own load.
                                    PakManager.Instance.ShowDownLoadSliceDlg( pakCfWxh );//商城包不存在，也弹窗吧
                                }
                            }
                            else
                            {
                                touchMp3AssetBundelLoadingSet_.Remove( touchMp3Path );
                            }
                        }

                    }
                }
                else
                {
                    touchMp3AssetBundelLoadingSet_.Remove( touchMp3Path );
                    LConsole.LogError( "zip包内找不到touch screen mp3 ： " + mp3Name );
                }

            }
        }

    }

    private void load_touch_mp3_from_pak( string touchMp3Name, PakResConfig pakCf )
    {
        string resPath = "TouchScreenMP3/" + touchMp3Name + ".bundle";
        MWWW www = pakCf.GetMWWW( resPath );

        // The event's own delay goes with its load, so a later event can't change it meanwhile.
        float delay = __g_mp3_delay_time__;
        www.RegisterOnResultAssetBundle( delegate( AssetBundle assetBundle, string url ) { __g_mp3_delay_time__ = delay; this.OnAssetBundle_mp3( assetBundle, url ); } ).Begin();
    }

    private float __g_mp3_delay_time__;
    private void OnAssetBundle_mp3( AssetBundle assetBundle, string www )
    {
        LConsole.LogError( "OnAssetBundle_mp3 : " + www );

        AudioClip ac = assetBundle.mainAsset as AudioClip;
        // Tiny positive delays also count as zero and play at once.
        if ( Mathf.Approximately( __g_mp3_delay_time__, 0.0f ) || __g_mp3_delay_time__ <= 0.0f )
        {
            UIManager.Instance.PlayOneShot( ac );
        }
        else//延迟播放
        {
            // A finite, single-firing timer that removes itself once done. The clip rides in
            // userValueObj_ because the callback only receives the timer.
            LoveGirl.Timer timer = LoveGirl.TimerManager.Instance.Create( __g_mp3_delay_time__, true, 1, true, new LoveGirl.Timer.TimeOutDelegate( this.DelayPlayMp3 ) );
            timer.userValueObj_ = ac;
        }
        // Cleared after use; if read again without being set, -1 means immediate play.
        __g_mp3_delay_time__ = -1;


        if ( www != string.Empty )
        {
            //缓存
            int pos = www.LastIndexOf( "/" );
            // For a url ending in a/b/TouchScreenMP3/x.bundle, the first search finds the slash
            // before x.bundle. The second search, starting one character earlier, finds the slash
            // before TouchScreenMP3. The substring is then TouchScreenMP3/x.bundle, the same key
            // PushEvent_ById used.
            pos = www.LastIndexOf( "/", pos - 1 );
            string resPath = www.Substring( pos + 1 );
            LConsole.Log( "触屏mp3加载完成， resPath ： " + resPath );
            touchMp3AssetBundleCache_[resPath] = assetBundle;

            touchMp3AssetBundelLoadingSet_.Remove( resPath );
        }
    }

    /// <summary>
    /// Runs when the delay timer fires, playing the clip stored in the timer when it was created.
    /// </summary>
    private void DelayPlayMp3( LoveGirl.Timer timer )
    {
        AudioClip ac = timer.userValueObj_ as AudioClip;
        UIManager.Instance.PlayOneShot( ac );
    }

    public Dictionary<string, AssetBundle> touchMp3AssetBundleCache_ = new Dictionary<string, AssetBundle>();
    public HashSet<string> touchMp3AssetBundelLoadingSet_ = new HashSet<string>();

    private void PlayGirlOgg( string path, bool loop )
    {
        UIManager.Instance.moviePlayer.PlayOggTouch( path, loop );
    }

    
}
