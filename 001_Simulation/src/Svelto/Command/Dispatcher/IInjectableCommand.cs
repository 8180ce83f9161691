/*
 * A command that takes one untyped argument before it executes; Inject returns the command so
 * Execute can follow.
 */
namespace Svelto.Command.Dispatcher
{
    public interface IInjectableCommand : ICommand
    {
        ICommand Inject(object parameter);
    }
}
