/*
 * Schedules pak unzips using three string lists: waiting, unzipping and finished. Each list has
 * its own lock, so other threads can use them. UnZip starts a pak at once while the unzipping list
 * is below MaxUnzipNum, and otherwise queues its name to wait. EnqueueUnZipFinish is how a name
 * reaches the finished list. Update, run each frame, handles every finished name: it resets the
 * pak's state, frees its slot and notifies StartGame or the slice dialog. Then it starts at most
 * one waiting unzip.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


//解压管理
public class ZipEventQueueManager
{
    public ZipEventQueueManager() { }
    private static ZipEventQueueManager instance_ = new ZipEventQueueManager();
    public static ZipEventQueueManager Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// With a cap of 1, IsUnZipingQueueFull is true as soon as one name is unzipping, so unzips run
    /// one at a time.
    /// </summary>
    public const int MaxUnzipNum = 1;


    //解压相关
    List<string> unZipingQueue_ = new List<string>();
    /// <summary>
    /// No method holds two of these locks at once, so the separate locks need no fixed order.
    /// </summary>
    object unZipingSync_ = new object();

    List<string> waitForUnZipQueue_ = new List<string>();
    object waitForUnZipSync_ = new object();

    List<string> unZipFinishQueue_ = new List<string>();
    object unZipFinishSync_ = new object();

    /// <summary>
    /// The count is read under the lock, but the list can change right after, so callers act on a
    /// snapshot.
    /// </summary>
    public int UnZipFinishCount
    {
        get
        {
            lock ( unZipFinishSync_ )
            {
                return unZipFinishQueue_.Count;
            }
        }
    }

    public int UnZipingCount
    {
        get
        {

            lock ( unZipingSync_ )
            {
                return unZipingQueue_.Count;
            }
        }
    }
    public int WaitForUnZipCount
    {
        get
        {
            lock ( waitForUnZipSync_ )
            {
                return waitForUnZipQueue_.Count;
            }
        }
    }






    //-----------zip--------------------
    public bool IsUnZipingQueueFull()
    {
        return this.UnZipingCount >= MaxUnzipNum;
    }

    public void EnqueueUnZiping( string str )
    {
        //依次进栈
        lock ( unZipingSync_ )
        {
            // Duplicate names are ignored, so a name appears at most once in each list; the other
            // two Enqueue methods do the same.
            if ( false == unZipingQueue_.Contains( str ) )
            {
                unZipingQueue_.Add( str );
            }
        }
    }

    /// <summary>
    /// Takes from the front, first in first out, and returns string.Empty when the list is empty;
    /// the other Dequeue methods behave the same way.
    /// </summary>
    public string DequeueUnZiping()
    {

        lock ( unZipingSync_ )
        {
            string ret = string.Empty;
            if ( unZipingQueue_.Count > 0 )
            {
                //然后pop
                ret = unZipingQueue_[0];
                unZipingQueue_.RemoveAt( 0 );
            }
            return ret;
        }
    }
    public void RemoveFromUnZiping( string str )
    {
        lock ( unZipingSync_ )
        {
            unZipingQueue_.Remove( str );
        }
    }



    public void EnqueueWaitForUnZip( string str )
    {
        //依次进栈
        lock ( waitForUnZipSync_ )
        {
            if ( false == waitForUnZipQueue_.Contains( str ) )
            {
                waitForUnZipQueue_.Add( str );
            }
        }
    }

    public string DequeueWaitForUnZip()
    {

        lock ( waitForUnZipSync_ )
        {
            string ret = string.Empty;
            if ( waitForUnZipQueue_.Count > 0 )
            {
                //然后pop
                ret = waitForUnZipQueue_[0];
                waitForUnZipQueue_.RemoveAt( 0 );
            }
            return ret;
        }
    }
    public void RemoveFromWaitForUnZip( string str )
    {
        lock ( waitForUnZipSync_ )
        {
            waitForUnZipQueue_.Remove( str );
        }
    }


    public void EnqueueUnZipFinish( string str )
    {
        //依次进栈
        lock ( unZipFinishSync_ )
        {
            if ( false == unZipFinishQueue_.Contains( str ) )
            {
                unZipFinishQueue_.Add( str );
            }
        }
    }

    public string DequeueUnZipFinish()
    {

        lock ( unZipFinishSync_ )
        {
            string ret = string.Empty;
            if ( unZipFinishQueue_.Count > 0 )
            {
                //然后pop
                ret = unZipFinishQueue_[0];
                unZipFinishQueue_.RemoveAt( 0 );
            }
            return ret;
        }
    }
    public void RemoveFromUnZipFinish( string str )
    {
        lock ( unZipFinishSync_ )
        {
            unZipFinishQueue_.Remove( str );
        }
    }








    /// <summary>
    /// When a slot is free, the name takes the slot before the unzip starts. Otherwise it waits,
    /// and Update starts it once the unzipping list drops below the cap.
    /// </summary>
    public void UnZip( PakResConfig pakResConfig )
    {
        //检查unZip队列，
        if ( false == this.IsUnZipingQueueFull() )
        {
            this.EnqueueUnZiping( pakResConfig.name_ );
            pakResConfig.UnZipAfterDownLoadFromServer();
        }
        else
        {
            this.EnqueueWaitForUnZip( pakResConfig.name_ );
            //不用再启动unzip了
            //等待Update中再处理
        }
    }

    //每一帧来检查解压是否完成
    public void Update()
    {
        //----------- UnZip处理完成情况------
        while ( UnZipFinishCount > 0 )
        {
            // The loop condition is checked again on each pass. Taking the name off the unzipping
            // list frees its slot, so the dispatch step below can start a waiting pak in this same
            // frame.
            string unZipedOneName = this.DequeueUnZipFinish();
            PakResConfig pakCf = PakManager.Instance.GetPakResConfigByName( unZipedOneName );

            //解压后重置状态
            pakCf.SetState( 2 );

            //将该pak从UnZiping队列删除
            this.RemoveFromUnZiping( unZipedOneName );

            // A pak lowers StartGame's wait count. A slice notifies the download dialog, but only
            // while the player is in the main scene; otherwise nothing is told.
            if ( pakCf.IsPak() )//pak情形
            {
                //将该Config对应的，为等待解压的disk，-1
                StartGame.DecWaitForGoodConfig();
            }
            else if ( pakCf.IsSlice() )
            {
                LConsole.Log( "分片解压完成 - 1 : " + unZipedOneName );
                if ( Player.Instance.isInMainScene_ )
                {
                    LConsole.Log( "分片解压完成 - 2 : " + unZipedOneName );
                    UIManager.Instance.downLoadSliceModalPanel_.OnUnZipFinish();
                }

            }
        }


        //-----------解压缩任务分配处理-------
        if ( false == this.IsUnZipingQueueFull() && this.WaitForUnZipCount > 0 )
        {
            // Only one waiting unzip starts per frame, even if the cap were raised.
            string unZipName = this.DequeueWaitForUnZip();
            PakResConfig pakCf = PakManager.Instance.GetPakResConfigByName( unZipName );


            this.EnqueueUnZiping( unZipName );

            //等待解压的+1
            StartGame.AddWaitForGoodConfig();

            // The name was added to the unzipping list first, so the slot is counted before the
            // unzip begins.
            pakCf.UnZipAfterDownLoadFromServer();
        }
    }

}
