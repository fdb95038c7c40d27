/*
 * Observable collection that carries a read-only Key, set at construction and optionally filled
 * with initial items through AddRange.
 */
using DLToolkit.Forms.Controls;
using System.Collections.Generic;

namespace AlvaNex.Managers
{
    public class Grouping<K, T> : FlowObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key)
        {
            Key = key;
        }

        public Grouping(K key, IEnumerable<T> items) : this(key)
        {
            AddRange(items);
        }
    }
}
