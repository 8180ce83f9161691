using System;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// The practice battle's map engine: added to the engines root and ticked beside the minimap ping engines. No component of the battle is handed to it.
/// </summary>
internal sealed class MapEngine : IEngine, ITickable
{
    public Type[] AcceptedComponents()
    {
        return new Type[0];
    }

    public void Add(IComponent obj)
    {
    }

    public void Remove(IComponent obj)
    {
    }

    public void Tick(float deltaSec)
    {
    }
}
