/*
 * The legacy engines root: each component is handed to every engine whose accepted types it
 * matches, whichever of the two is added first; removal is told to the same engines.
 */
using System.Collections.Generic;

namespace Svelto.ES.Legacy
{
    public class EnginesRoot : IEnginesRoot
    {
        public void AddEngine(IEngine engine)
        {
            _engines.Add(engine);

            foreach (var component in _components.ToArray())
                if (Accepts(engine, component))
                    engine.Add(component);
        }

        public void RemoveEngine(IEngine engine)
        {
            _engines.Remove(engine);
        }

        public void AddComponent(IComponent component)
        {
            _components.Add(component);

            foreach (var engine in _engines.ToArray())
                if (Accepts(engine, component))
                    engine.Add(component);
        }

        public void RemoveComponent(IComponent component)
        {
            if (_components.Remove(component) == false)
                return;

            foreach (var engine in _engines.ToArray())
                if (Accepts(engine, component))
                    engine.Remove(component);
        }

        static bool Accepts(IEngine engine, IComponent component)
        {
            foreach (var type in engine.AcceptedComponents())
                if (type.IsInstanceOfType(component))
                    return true;

            return false;
        }

        readonly List<IEngine>    _engines = new List<IEngine>();
        readonly List<IComponent> _components = new List<IComponent>();
    }
}
