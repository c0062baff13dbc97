using System;
using System.Collections.Generic;

namespace LoveGirl
{
    public class TimerManager
    {
        List<Timer> timerList_ = new List<Timer>();
        List<Timer> toDeleteList_ = new List<Timer>();

        private TimerManager() { }


        private static TimerManager instance_ = new TimerManager();
        public static TimerManager Instance
        {
            get
            {
                return instance_;
            }
        }

        /// <summary>
        /// Deletions queued in the previous frame are applied before ticking, so a timer deleted
        /// during its own callback gets no further updates. Timers created inside a callback are
        /// ticked from the next frame on.
        /// </summary>
        public void Update()
        {
            foreach ( Timer timer in toDeleteList_ )
            {
                timerList_.Remove( timer );
            }
            toDeleteList_.Clear();
            foreach ( Timer timer in timerList_.ToArray() )
            {
                timer.Update();
            }
        }

        public void AddToDeleteList( Timer timer )
        {
            toDeleteList_.Add( timer );
        }
        public bool IsInList( Timer timer )
        {
            return timerList_.Contains( timer );
        }
        /// <summary>
        /// Interval and Count go through their property setters, so invalid values fall back to 1.
        /// RemoveAfterFinish is set before Restart, so its immediate-delete path cannot fire here
        /// because isFinish_ is still false.
        /// </summary>
        public Timer Create( float interval, bool isFinite, int count, bool removeAfterFinish, Timer.TimeOutDelegate onTimeout )
        {
            Timer timer = new Timer();
            timerList_.Add( timer );

            timer.Interval = interval;
            timer.IsFiniteShot = isFinite;
            timer.Count = count;
            timer.ResetLeftCount();
            timer.RemoveAfterFinish = removeAfterFinish;
            timer.OnTimeOut = onTimeout;
            // Restart resets elapsed time and left count and activates the timer, so the first
            // tick comes one full interval after creation.
            timer.Restart();



            return timer;
        }

    }
}
