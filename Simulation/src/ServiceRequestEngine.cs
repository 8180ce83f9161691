using System;
using Svelto.ES.Legacy;
using Svelto.ServiceLayer;
using Svelto.Ticker;

/// <summary>
/// The battle's engine for service requests: made with the battle's request factory, added to the
/// engines root and ticked. No component of the battle is handed to it.
/// </summary>
internal sealed class ServiceRequestEngine : IEngine, ITickable
{
    readonly IServiceRequestFactory _requestFactory;

    public ServiceRequestEngine(IServiceRequestFactory requestFactory)
    {
        _requestFactory = requestFactory;
    }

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
