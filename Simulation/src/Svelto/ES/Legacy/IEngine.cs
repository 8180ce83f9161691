/*
 * Defines a legacy engine that lists the component types it accepts and is handed components to
 * add and remove.
 */
using System;

namespace Svelto.ES.Legacy
{
    public interface IEngine
    {
        Type[] AcceptedComponents();
        void Add(IComponent obj);
        void Remove(IComponent obj);
    }
}
