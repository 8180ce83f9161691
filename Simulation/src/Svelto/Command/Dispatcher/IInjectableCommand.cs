/*
 * The untyped name of a command that takes one argument before it executes: the same as
 * IInjectableCommand<object>.
 */
namespace Svelto.Command.Dispatcher
{
    public interface IInjectableCommand : IInjectableCommand<object>
    {
    }
}
