/*
 * Sends UI work to the Xamarin.Forms main thread and background work to the thread pool, behind
 * the ITaskRunner interface.
 */
using Xamarin.Forms;

namespace AlvaNex.Services
{
    using System;
    using System.Threading.Tasks;

    public class TaskRunner : ITaskRunner
    {
        public void RunOnMainThread(Action action)
        {
            // Queues the action and returns at once, without waiting for it to run.
            Device.BeginInvokeOnMainThread(action);
        }

        public Task Run(Func<Task> task)
        {
            return Task.Run(task);
        }

        public Task Delay(int delayMs)
        {
            return Task.Delay(delayMs);
        }
    }
}
