/*
 * Exposes System.Timers.Timer through ITimer by inheriting from the timer and mapping each
 * interface member explicitly onto the inherited start, stop, interval and elapsed members.
 */
using System.Timers;

namespace AlvaNex.Services
{
    using Timer = System.Timers.Timer;

    public class TimerAdapter : Timer, ITimer
    {
        public TimerAdapter()
        {
        }

        void ITimer.Start()
        {
            Start();
        }

        void ITimer.Stop()
        {
            Stop();
        }

        double ITimer.Interval
        {
            get => Interval;
            set => Interval = value;
        }

        event ElapsedEventHandler ITimer.Elapsed
        {
            // Handlers attach to the base timer's event, so they are raised off the UI thread
            // unless a SynchronizingObject is set.
            add => Elapsed += value;
            remove => Elapsed -= value;
        }
    }
}
