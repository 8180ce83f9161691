/*
 * Defines the callbacks a composition root receives from a UnityContext: creation, with the
 * context passed in, then initialization and destruction.
 */
using Svelto.ES;

namespace Svelto.Context
{
    /// <summary>
    /// Represets the entity you want to use as composition root.
    /// </summary>
    public interface ICompositionRoot
    {
        /// <summary>
        /// Called when the context is created.
        /// </summary>
        void OnContextCreated(UnityContext contextView);

        /// <summary>
        /// Called when context is initialized.
        /// </summary>
        void OnContextInitialized();

        void OnContextDestroyed();
    }
}
