using System;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// The practice battle's AI unit engine: added to the engines root and ticked. No component of the battle is handed to it.
/// </summary>
internal sealed class UnitEngine : IEngine, ITickable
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
