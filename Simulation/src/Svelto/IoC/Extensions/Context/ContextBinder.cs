/*
 * The binder ContextContainer.Bind returns: it records the contract's implementation in the
 * container.
 */
namespace Svelto.IoC.Extensions.Context
{
    sealed class ContextBinder<TContractor> : IBinder<TContractor>
    {
        public ContextBinder(ContextContainer container)
        {
            _container = container;
        }

        public void AsSingle<TImplementation>() where TImplementation : class, TContractor
        {
            _container.BindSingle(typeof(TContractor), typeof(TImplementation));
        }

        public void AsSingle<TImplementation>(TImplementation instance) where TImplementation : class, TContractor
        {
            _container.BindInstance(typeof(TContractor), instance);
        }

        readonly ContextContainer _container;
    }
}
