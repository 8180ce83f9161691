using System;
using System.Collections.Generic;

/// <summary>
/// Maps each listener interface to a concrete type with a public parameterless constructor, so
/// handlers can be created by interface type alone.
/// </summary>
internal abstract class ListenerFactoryBase : IHandlerFactory2
{
    private readonly Dictionary<Type, Type> _mappingDictionary = new Dictionary<Type, Type>();
    protected ListenerFactoryBase() { }

    public TListenerInterface CreateHandler<TListenerInterface>(Action a) where TListenerInterface : IVoidListener
    {
        // The mapped type was registered with a new() constraint, so Activator can build it; the
        // cast holds because the implementation must derive from the interface.
        var listenerInterface = (TListenerInterface)Activator.CreateInstance(GetMapping<TListenerInterface>());
        listenerInterface.AddCompletedListener(a);

        return listenerInterface;
    }

    public TListenerInterface CreateHandler<TListenerInterface, TCallBackArg>(Action<TCallBackArg> a) where TListenerInterface : IEventHandler<TCallBackArg>
    {
        var listenerInterface = (TListenerInterface)Activator.CreateInstance(GetMapping<TListenerInterface>());
        listenerInterface.SetCompletionHandler(a);

        return listenerInterface;
    }

    public TListenerInterface CreateHandler<TListenerInterface, TCallBackArg1, TCallbackArg2>(Action<TCallBackArg1, TCallbackArg2> a) 
        where TListenerInterface : DualDataListener<TCallBackArg1, TCallbackArg2>
    {
        // Two-argument listeners get their callback through SetCallBack rather than
        // AddCompletedListener, so only one callback is kept.
        var listenerInterface = (TListenerInterface) Activator.CreateInstance(GetMapping<TListenerInterface>());
        listenerInterface.SetCallBack(a);

        return listenerInterface;
    }

    protected void RegisterRelation<TInterface, TImplementation, TDependency>() where TInterface : IEventHandler<TDependency>
                                                                                where TImplementation : TInterface, new()
    {
        // Dictionary.Add throws on a second registration of the same interface, so each interface
        // maps to exactly one implementation.
        _mappingDictionary.Add(typeof(TInterface), typeof(TImplementation));
    }

    protected void RegisterRelation<TInterface, TImplementation>() where TInterface : IEventHandler2
                                                                    where TImplementation : TInterface, new()
    {
        _mappingDictionary.Add(typeof(TInterface), typeof(TImplementation));
    }

    private Type GetMapping<TListenerInterface>()
    {
        // An interface that was never registered ends in an exception here rather than a null type
        // reaching Activator.
        if (_mappingDictionary.ContainsKey(typeof(TListenerInterface)))
        {
            return _mappingDictionary[typeof(TListenerInterface)];
        }

        throw new Exception(ResourceStrings.Lookup(-700075591));
    }
}
