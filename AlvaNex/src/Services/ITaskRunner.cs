/*
 * Runs work on the main thread, in the background, or after a delay in milliseconds.
 */
using System;
using System.Threading.Tasks;

namespace AlvaNex.Services
{
    public interface ITaskRunner
    {
        void RunOnMainThread(Action action);

        Task Run(Func<Task> task);

        Task Delay(int delayMs);
    }
}
