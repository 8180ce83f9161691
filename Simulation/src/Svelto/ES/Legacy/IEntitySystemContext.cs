/*
 * Defines the context through which components are added to or removed from the legacy entity
 * system.
 */
namespace Svelto.ES.Legacy
{   
    public interface IEntitySystemContext
    {
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
