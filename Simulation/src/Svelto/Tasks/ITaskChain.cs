/*
 * Defines a task whose Execute receives an object value as input.
 */
namespace Svelto.Tasks
{
    public interface ITaskChain : IAbstractTask
    {
        void Execute(object value);
    }
}
