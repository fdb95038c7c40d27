// Stand-in for Acr.Collections: the one extension the app calls.
using System.Collections.Generic;
using System.Linq;

namespace Acr.Collections
{
    public static class EnumerableExtensions
    {
        /// <summary>True for a null or empty sequence.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
    }
}
