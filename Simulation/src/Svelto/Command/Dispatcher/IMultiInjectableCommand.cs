/*
 * Defines a command whose Inject accepts any number of untyped arguments and returns an ICommand
 * to execute.
 */
namespace Svelto.Command.Dispatcher
{
    /// <summary>
    ///     Method injection version
    /// </summary>
    public interface IMultiInjectableCommand : ICommand
    {
        ICommand Inject(params object[] arguments);
    }
}
