/*
 * Completes a binding begun by IContainer.Bind: the contract is served by one shared object,
 * made on first use or handed in ready.
 */
namespace Svelto.IoC
{
    public interface IBinder<TContractor>
    {
        void AsSingle<TImplementation>() where TImplementation : class, TContractor;
        void AsSingle<TImplementation>(TImplementation instance) where TImplementation : class, TContractor;
    }
}
