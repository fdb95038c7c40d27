/*
 * Interface for an awaitable pause lasting a given number of milliseconds.
 */
using System.Threading.Tasks;

namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface IAsyncDelayer
    {
        Task Delay(int milliseconds);
    }
}
