/*
 * Defines a legacy root that holds engines and components, with an add call and a remove call for
 * each.
 */
namespace Svelto.ES.Legacy
{
    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
        void RemoveEngine(IEngine engine);

        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
