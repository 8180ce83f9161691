/*
 * Runs its tasks one after another, each to its end before the next starts. When the last has
 * finished, onComplete is raised once and the collection ends. It is its own enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks
{
    public class SerialTaskCollection : IEnumerator
    {
        public event Action onComplete;

        public void Add(ITask task)
        {
            Add(new AsyncTask(task));
        }

        public void Add(IEnumerator enumerator)
        {
            _tasks.Add(new SingleTask(enumerator));
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        public object Current { get { return _current; } }

        public bool MoveNext()
        {
            _current = null;

            while (_index < _tasks.Count)
            {
                if (_tasks[_index].MoveNext())
                {
                    _current = _tasks[_index].Current;
                    return true;
                }

                _index++;
            }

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

        readonly List<SingleTask> _tasks = new List<SingleTask>();
        int _index;
        object _current;
        bool _completed;
    }
}
