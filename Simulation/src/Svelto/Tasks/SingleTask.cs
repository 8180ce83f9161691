/*
 * Runs an enumerator to its end, stepping into what it yields: an enumerator (a task collection
 * too) or an enumerable runs first, an ITask is executed and waited for. Anything else, null or
 * an engine yield instruction, is passed through as Current for the runner to wait on.
 */
using System.Collections;
using System.Collections.Generic;

namespace Svelto.Tasks
{
    public class SingleTask : IEnumerator
    {
        public SingleTask(IEnumerator enumerator)
        {
            Reuse(enumerator);
        }

        public void Reuse(IEnumerator enumerator)
        {
            _stack.Clear();
            _stack.Push(enumerator);
            _current = null;
        }

        public object Current { get { return _current; } }

        public bool MoveNext()
        {
            _current = null;

            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();

                if (top.MoveNext() == false)
                {
                    _stack.Pop();
                    continue;
                }

                object yielded = top.Current;

                // An iterator method's enumerable is also an enumerator that only runs once
                // GetEnumerator has been asked, so enumerables are tested first.
                if (yielded is IEnumerable && yielded is string == false)
                    _stack.Push((yielded as IEnumerable).GetEnumerator());
                else if (yielded is IEnumerator)
                    _stack.Push(yielded as IEnumerator);
                else if (yielded is ITask)
                    _stack.Push(new AsyncTask(yielded as ITask));
                else
                {
                    _current = yielded;
                    return true;
                }
            }

            return false;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _current;
    }
}
