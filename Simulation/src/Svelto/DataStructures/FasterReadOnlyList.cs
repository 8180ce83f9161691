/*
 * A read-only view over a FasterList: count and indexed reads only.
 */
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public struct FasterReadOnlyList<T> : IEnumerable<T>
    {
        public FasterReadOnlyList(FasterList<T> list)
        {
            _list = list;
        }

        public int Count { get { return _list.Count; } }

        public T this[int index] { get { return _list[index]; } }

        public FasterListEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly FasterList<T> _list;
    }
}
