/*
 * Runs enumerators as tasks on the game's CoroutineRunner. Run takes a pooled PausableTask,
 * AllocateNewTask hands out a routine that can be started again, and StopAllTasksAndDestroy ends
 * everything that runs. The flag given with a task is PausableTask's overrideDecorator: true runs
 * the enumerator as it is, false wraps it in a SingleTask.
 */
using System.Collections;

namespace Svelto.Tasks
{
    public class TaskRunner
    {
        public static TaskRunner Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new TaskRunner();

                return _instance;
            }
        }

        TaskRunner()
        {
            _runner = new CoroutineRunner();
            _pool = new EnumeratorPool(_runner);
        }

        public void Run(IEnumerator task, bool overrideDecorator = true)
        {
            _pool.Acquire().ReplaceTask(task, overrideDecorator);
        }

        public ITaskRoutine AllocateNewTask()
        {
            return new TaskRoutineWrapper(new PausableTask(_runner));
        }

        public void StopAllTasksAndDestroy()
        {
            _runner.StopAllCoroutines();
        }

        static TaskRunner _instance;

        readonly CoroutineRunner _runner;
        readonly EnumeratorPool  _pool;
    }
}
