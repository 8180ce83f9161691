/*
 * Defines command contracts. Inject takes a parameter and returns an ICommand, so injection and
 * Execute can be chained in one expression.
 */
namespace Svelto.Command
{
    public interface ICommand
    {
        void Execute();
    }

    public interface IInjectableCommandWithStruct<T> : ICommand where T : struct
    {
        /// <summary>
        /// The parameter is passed by ref, so a struct argument is not copied at the call.
        /// </summary>
        ICommand Inject(ref T parameter);
    }
    /// <summary>
    ///     Method injection version
    /// </summary>
    public interface IInjectableCommand<T> : ICommand
    {
        ICommand Inject(T parameter);
    }
}
