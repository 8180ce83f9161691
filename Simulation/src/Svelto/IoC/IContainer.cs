/*
 * Binds contracts to implementations, builds the bound objects and fills the [Inject] properties
 * of objects made elsewhere.
 */
namespace Svelto.IoC
{
    public interface IContainer
    {
        IBinder<TContractor> Bind<TContractor>();
        void BindSelf<TContractor>() where TContractor : class;
        TContractor Build<TContractor>();
        TContractor Inject<TContractor>(TContractor instance);
    }
}
