/*
 * Executes a task on its first step and then keeps the runner waiting until the task is done.
 */
using System.Collections;

namespace Svelto.Tasks
{
    public class AsyncTask : IEnumerator
    {
        public AsyncTask(ITask task)
        {
            _task = task;
        }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            if (_started == false)
            {
                _started = true;
                _task.Execute();
            }

            return _task.isDone == false;
        }

        public void Reset()
        {
            _started = false;
        }

        readonly ITask _task;
        bool _started;
    }
}
