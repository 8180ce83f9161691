/*
 * Walks the first count items of a FasterList's backing array.
 */
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public struct FasterListEnumerator<T> : IEnumerator<T>
    {
        public FasterListEnumerator(T[] buffer, int count)
        {
            _buffer = buffer;
            _count = count;
            _index = -1;
        }

        public T Current { get { return _buffer[_index]; } }

        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            return ++_index < _count;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
        }

        readonly T[] _buffer;
        readonly int _count;
        int _index;
    }
}
