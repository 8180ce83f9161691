/*
 * A list over a plain array that grows by doubling. Removal without order swaps the last item
 * into the freed slot, and ToArrayFast hands out the backing array itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class FasterList<T> : IList<T>
    {
        const int MIN_SIZE = 4;

        public FasterList() : this(MIN_SIZE)
        {
        }

        public FasterList(int initialSize)
        {
            _buffer = new T[Math.Max(initialSize, MIN_SIZE)];
        }

        public FasterList(T[] collection)
        {
            _buffer = new T[Math.Max(collection.Length, MIN_SIZE)];
            Array.Copy(collection, _buffer, collection.Length);
            _count = collection.Length;
        }

        public FasterList(FasterList<T> list)
        {
            _buffer = new T[Math.Max(list._count, MIN_SIZE)];
            Array.Copy(list._buffer, _buffer, list._count);
            _count = list._count;
        }

        public int Count { get { return _count; } }

        public T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException("index");
                return _buffer[index];
            }
            set
            {
                if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException("index");
                _buffer[index] = value;
            }
        }

        public void Add(T item)
        {
            if (_count == _buffer.Length) AllocateMore(_count + 1);
            _buffer[_count++] = item;
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) Add(item);
        }

        /// <summary>
        /// Adds the first count items of the collection.
        /// </summary>
        public void AddRange(IEnumerable<T> items, int count)
        {
            if (count <= 0) return;
            AllocateMore(_count + count);
            foreach (var item in items)
            {
                _buffer[_count++] = item;
                if (--count == 0) break;
            }
        }

        public void Insert(int index, T item)
        {
            if ((uint)index > (uint)_count) throw new ArgumentOutOfRangeException("index");
            if (_count == _buffer.Length) AllocateMore(_count + 1);
            Array.Copy(_buffer, index, _buffer, index + 1, _count - index);
            _buffer[index] = item;
            _count++;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public int IndexOf(T item)
        {
            return Array.IndexOf(_buffer, item, 0, _count);
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException("index");
            _count--;
            Array.Copy(_buffer, index + 1, _buffer, index, _count - index);
            _buffer[_count] = default(T);
        }

        public bool UnorderredRemove(T item)
        {
            int index = IndexOf(item);
            if (index < 0) return false;
            UnorderredRemoveAt(index);
            return true;
        }

        public void UnorderredRemoveAt(int index)
        {
            if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException("index");
            _count--;
            _buffer[index] = _buffer[_count];
            _buffer[_count] = default(T);
        }

        public void Clear()
        {
            Array.Clear(_buffer, 0, _count);
            _count = 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Array.Copy(_buffer, 0, array, arrayIndex, _count);
        }

        bool ICollection<T>.IsReadOnly { get { return false; } }

        public T[] ToArray()
        {
            var array = new T[_count];
            Array.Copy(_buffer, array, _count);
            return array;
        }

        /// <summary>
        /// The backing array, which can be longer than Count.
        /// </summary>
        public T[] ToArrayFast()
        {
            return _buffer;
        }

        public FasterListEnumerator<T> GetEnumerator()
        {
            return new FasterListEnumerator<T>(_buffer, _count);
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void AllocateMore(int size)
        {
            if (size <= _buffer.Length) return;
            var newBuffer = new T[Math.Max(size, _buffer.Length * 2)];
            Array.Copy(_buffer, newBuffer, _count);
            _buffer = newBuffer;
        }

        T[] _buffer;
        int _count;
    }
}
