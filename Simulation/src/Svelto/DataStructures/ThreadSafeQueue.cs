/*
 * A queue shared between threads: every call takes the same lock.
 */
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class ThreadSafeQueue<T>
    {
        public ThreadSafeQueue()
        {
            _queue = new Queue<T>();
        }

        public ThreadSafeQueue(int capacity)
        {
            _queue = new Queue<T>(capacity);
        }

        public int Count
        {
            get { lock (_queue) return _queue.Count; }
        }

        public void Enqueue(T item)
        {
            lock (_queue) _queue.Enqueue(item);
        }

        public bool TryDequeue(out T item)
        {
            lock (_queue) return _queue.TryDequeue(out item);
        }

        /// <summary>
        /// Empties the queue and returns what it held, oldest first.
        /// </summary>
        public List<T> DequeueAll()
        {
            lock (_queue)
            {
                var items = new List<T>(_queue);
                _queue.Clear();
                return items;
            }
        }

        readonly Queue<T> _queue;
    }
}
