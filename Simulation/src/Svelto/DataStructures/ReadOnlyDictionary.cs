/*
 * A read-only view over a Dictionary: lookups and enumeration, no changes.
 */
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class ReadOnlyDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public ReadOnlyDictionary(Dictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        public TValue this[TKey key] { get { return _dictionary[key]; } }

        public int Count { get { return _dictionary.Count; } }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly Dictionary<TKey, TValue> _dictionary;
    }
}
