using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// A dictionary that keeps its keys in the order they were added.
    /// </summary>
    public class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Keeps the insertion order; values does the lookups. The two always hold the same keys.
        /// </summary>
        private readonly List<TKey> keys = new List<TKey>();
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public int Count => keys.Count;

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException.
            get => values[key];
            set
            {
                // Only a new key is appended, so overwriting a value keeps the key in its first
                // position.
                if (!values.ContainsKey(key))
                {
                    keys.Add(key);
                }
                values[key] = value;
            }
        }

        public void Add(TKey key, TValue value)
        {
            // values.Add runs first: a duplicate key throws before keys is touched, so both stay
            // in step.
            values.Add(key, value);
            keys.Add(key);
        }

        public bool ContainsKey(TKey key) => values.ContainsKey(key);

        /// <summary>
        /// Enumerates in insertion order, reading each value from the dictionary.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() =>
            keys.Select(key => new KeyValuePair<TKey, TValue>(key, values[key])).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
