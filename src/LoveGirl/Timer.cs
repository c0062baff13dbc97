/*
 * Runs a frame-driven countdown that calls OnTimeOut each time the frame time it has added up
 * reaches Interval. It can fire forever, or a fixed number of times (Count) and then stop. Update
 * must be called once per frame, and TimerManager does this for every timer made through its
 * Create. Delete does not unlink the timer at once: it adds it to TimerManager's delete list, and
 * the timer leaves the manager's list at the start of the manager's next Update. A finished finite
 * timer stays in the manager unless RemoveAfterFinish is set.
 */
namespace LoveGirl
{
    /*
     * 定时器
     * 除了指定时间间隔，还可以指定循环次数
     * 也可以作为无限循环的定时器，只要指定isFiniteShot为false即可。
     * 
     * ！！RemoveAfterFinish属性，针对有限次数的定时器，如果希望定时器在计时结束后从管理器里删除，设置为true
     */
    public class Timer
    {

        private bool isFiniteShot_ = false;                   //true : 次数有限， false : 无限循环，意味着定时器永不停止
        private int count_ = 1;                               //isFiniteShot_为true时才有意义
        /// <summary>
        /// Only ResetLeftCount, Restart and the decrement in Update change this, so setting Count
        /// alone leaves the remaining firings as they were.
        /// </summary>
        private int leftCount_ = 1;                              //通过Count属性设置，设置好后次数作为循环基准，运行过程中取次数要用LeftCount属性
        private float interval_ = 1.0f;                        //单位秒
        private bool removeAfterFinish_ = false;             //计数完成后，从定时器管理器里删除 - 前提：isFiniteShot_为true
        private bool isActive_ = true;                        //计时中呢？还是停止的。终结的也会是false
        /// <summary>
        /// Reset to zero at each firing rather than reduced by the interval.
        /// </summary>
        private float elapsed_ = 0;                           //流逝的时间，用于比较看有没有到设定的
        private bool isFinish_ = false;                       //如果有限次数执行完，就会被设置为true；
        /// <summary>
        /// Timer never reads these two fields; a callback gets them back through its timer
        /// argument, as TouchScreenEventManager does with an AudioClip.
        /// </summary>
        public string userValuesStr_ = null;
        public object userValueObj_ = null;
        
        public delegate void TimeOutDelegate( Timer timer );
        private TimeOutDelegate onTimeOut_;

        public Timer()
        {

        }

        public TimeOutDelegate OnTimeOut
        {
            get
            {
                return onTimeOut_;
            }
            set
            {
                onTimeOut_ = value;
            }
        }

        /// <summary>
        /// elapsed_ is kept, so after Resume the timer goes on from the time already counted.
        /// Resume does not revive a finished timer, because Update still returns early while
        /// isFinish_ is true.
        /// </summary>
        public void Pause()
        {
            isActive_ = false;
        }
        public void Resume()
        {
            isActive_ = true;
        }
        /// <summary>
        /// Reloads the remaining count and clears the finished flag, so a finished finite timer can
        /// run again. A timer already passed to Delete is still on the manager's delete list and is
        /// removed anyway.
        /// </summary>
        public void Restart()
        {
            elapsed_ = 0;
            leftCount_ = count_;
            isActive_ = true;
            isFinish_ = false;
        }

        public bool IsFiniteShot
        {
            get
            {
                return isFiniteShot_;
            }
            set
            {
                isFiniteShot_ = value;
            }
        }

        public int Count
        {
            get
            {
                return count_;
            }
            set
            {
                // Rejected even when the timer is in infinite mode; zero or a negative value logs
                // an error and falls back to 1.
                if ( value <= 0 )
                {
                    LConsole.LogError( "有限次数模式下，次数应大于0" );
                    count_ = 1;
                    return;
                }
                count_ = value;
            }
        }
        public int LeftCount
        {
            get
            {
                return leftCount_;
            }
        }
        public void ResetLeftCount()
        {
            leftCount_ = count_;
        }

        public float Interval
        {
            get
            {
                return interval_;
            }
            set
            {
                // Zero or a negative interval logs an error and falls back to 1 second.
                if ( value <= 0.0f )
                {
                    LConsole.LogError( "定时器的时间间隔应大于0" );
                    interval_ = 1.0f;
                    return;
                }

                interval_ = value;
            }
        }

        public bool RemoveAfterFinish
        {
            get
            {
                return removeAfterFinish_;
            }
            set
            {
                removeAfterFinish_ = value;
                // Update's own delete check has already run for a finite timer that has finished,
                // so turning the flag on afterwards deletes that timer here.
                if ( isFiniteShot_ && value && isFinish_ )
                {
                    Delete();
                }
            }
        }

        public bool IsFinish
        {
            get
            {
                return isFinish_;
            }
        }

        public void Delete()
        {
            isActive_ = false;
            isFinish_ = true;

            TimerManager.Instance.AddToDeleteList( this );

        }

        public void Update()
        {
            if ( isActive_ == false )
                return;
            if ( isFinish_ )
                return;//有限次数模式下，执行完后，也就不调用timerout了。

            // Time.deltaTime is scaled game time, so the timer only advances while game time
            // advances.
            elapsed_ += UnityEngine.Time.deltaTime;
            if ( elapsed_ >= interval_ )
            {
                // Overshoot is dropped. With interval 1.0, a frame that lands on 1.03 fires, and
                // the next firing needs another full 1.0 counted from zero.
                elapsed_ = 0;
                if ( isFiniteShot_ )
                {
                    // The count drops before the callback, so the callback sees the firings still
                    // left. With Count 3 it sees 2, then 1, then 0.
                    leftCount_--;
                }

                //触发timerout调用
                if ( onTimeOut_ != null )
                {
                    onTimeOut_( this );
                }


                // The check comes after the callback. If the callback calls Restart, leftCount_ is
                // back at Count and the timer keeps running.
                if ( isFiniteShot_ && leftCount_ <= 0 )   //有限次数模式下，如果计时结束，则停止激活，不再调用timerout函数
                {
                    isActive_ = false;
                    isFinish_ = true;

                    //计时结束后，如果要求自动从管理器里删除,把RemoveAfterFinish_设置为true
                    if ( removeAfterFinish_ )
                    {
                        Delete();//将自己删除
                    }

                }

            }
        }
    }
}
