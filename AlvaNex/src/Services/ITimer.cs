/*
 * A timer interface with the Interval, Elapsed event, Start and Stop of System.Timers.
 */
using System.Timers;

namespace AlvaNex.Services
{
    public interface ITimer
    {
        double Interval { get; set; }

        event ElapsedEventHandler Elapsed;

        void Start();

        void Stop();
    }
}
