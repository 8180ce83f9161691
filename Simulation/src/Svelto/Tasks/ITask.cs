/*
 * Defines a task started by a parameterless Execute, on top of the completion and progress state
 * of IAbstractTask.
 */
namespace Svelto.Tasks
{
    public interface ITask : IAbstractTask
    {
        void Execute();
    }
}
