/*
 * Implements IAsyncDelayer directly on top of Task.Delay.
 */
using System.Threading.Tasks;
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.Common.Utilities
{
    public class AsyncDelayer : IAsyncDelayer
    {
        public Task Delay(int milliseconds)
        {
            // With Task.Delay, -1 waits forever and other negative values throw.
            return Task.Delay(milliseconds);
        }
    }
}
