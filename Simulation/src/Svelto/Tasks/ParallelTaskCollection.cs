/*
 * Runs its tasks side by side: each step advances every unfinished one. When all have finished,
 * onComplete is raised once and the collection ends. It is its own enumerator, so it can be
 * yielded, added to another collection or run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks
{
    public class ParallelTaskCollection : IEnumerator
    {
        public event Action onComplete;

        public void Add(ITask task)
        {
            Add(new AsyncTask(task));
        }

        public void Add(IEnumerator enumerator)
        {
            _running.Add(new SingleTask(enumerator));
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        public object Current { get { return _current; } }

        public bool MoveNext()
        {
            _current = null;

            for (int i = 0; i < _running.Count; i++)
            {
                SingleTask task = _running[i];

                if (task.MoveNext())
                {
                    if (_current == null)
                        _current = task.Current;
                }
                else
                    _running.RemoveAt(i--);
            }

            if (_running.Count > 0)
                return true;

            if (_completed == false)
            {
                _completed = true;
                if (onComplete != null)
                    onComplete();
            }

            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        readonly List<SingleTask> _running = new List<SingleTask>();
        object _current;
        bool _completed;
    }
}
