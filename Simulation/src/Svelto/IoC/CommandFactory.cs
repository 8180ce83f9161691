/*
 * Builds a new command on every call and fills its [Inject] properties from the container that
 * built this factory.
 */
using Svelto.Command;

namespace Svelto.IoC
{
    public class CommandFactory : CommandFactory2
    {
        [Inject] public IContainer container { private get; set; }

        public TCommand Build<TCommand>() where TCommand : ICommand, new()
        {
            return container.Inject(new TCommand());
        }
    }
}
