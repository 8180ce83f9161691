/*
 * Defines listener interfaces for framework initialization and destruction. It also defines a
 * notifier that accepts each kind of listener and has one Notify method per event.
 */
namespace Svelto.Context
{
    public interface IWaitForFrameworkInitialization
    {
        void OnFrameworkInitialized();
    }

    public interface IWaitForFrameworkDestruction
    {
        void OnFrameworkDestroyed();
    }

    public interface IContextNotifer
    {        
        void NotifyFrameworkInitialized();
        void NotifyFrameworkDeinitialized();

        void AddFrameworkInitializationListener(IWaitForFrameworkInitialization item);
        void AddFrameworkDestructionListener(IWaitForFrameworkDestruction item);
    }
}
