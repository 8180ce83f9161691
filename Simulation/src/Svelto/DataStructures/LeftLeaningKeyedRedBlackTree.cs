/*
 * An ordered set of keys on a red-black tree (SortedSet), with the smallest key at hand.
 */
using System;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class LeftLeaningKeyedRedBlackTree<TKey> where TKey : IComparable<TKey>
    {
        public int Count { get { return _tree.Count; } }

        public TKey MinimumKey { get { return _tree.Min; } }

        public void Add(TKey key)
        {
            _tree.Add(key);
        }

        public bool Remove(TKey key)
        {
            return _tree.Remove(key);
        }

        readonly SortedSet<TKey> _tree = new SortedSet<TKey>();
    }
}
