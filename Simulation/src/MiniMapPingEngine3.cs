/*
 * Places minimap ping indicators. When a ping arrives, it builds the indicator that the minimap
 * component names for the ping type, maps the pinged world position onto the map between the
 * stored emitter and receiver transforms, and passes the new object to the notifier. The
 * transforms come from a separate listener and the minimap component comes from Add, so both must
 * arrive before the first ping.
 */
using System;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class MiniMapPingEngine3 : IDependencyAware, IEngine
{
    [Inject]
    IGameObjectFactory _gameObjectFactory { get; set; }
    [Inject]
    PingBroadcaster viewTeslaObserver { get; set; }
    [Inject]
    TransformChangedNotifier globalColliderTransformFetcher { get; set; }
    [Inject]
    GameObjectNotifier gameObjectNotifier { get; set; }

    Transform m_TelsaEmitter;
    Transform m_TelsaReceiver;
    IMiniMapViewComponent _pingMapComponent;

    public MiniMapPingEngine3()
    {
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        viewTeslaObserver.AddPingListener((token, type, playerId) =>
        {
            GameObject go = _gameObjectFactory.Build(_pingMapComponent.GetPingIndicatorNameOfType(type));
            go.SetActive(true);

            Vector3 pos = token.transform.position;

            float halfMapUnscaled = _pingMapComponent.GetUnscaledHalfMapSize();
            Vector2 dummy = Vector2.zero;
            // Normalises x and z between emitter and receiver: with emitter x 0, receiver x 100
            // and ping x 25, dummy.x is 0.25.
            dummy.x = (pos.x - m_TelsaEmitter.position.x) / (m_TelsaReceiver.position.x - m_TelsaEmitter.position.x);
            dummy.y = (pos.z - m_TelsaEmitter.position.z) / (m_TelsaReceiver.position.z - m_TelsaEmitter.position.z);

            // Scales by the full map size and mirrors x; with a half size of 50, that 0.25 gives a
            // local x of -25.
            Vector3 newPos = new Vector3(-(dummy.x * halfMapUnscaled * 2), dummy.y * halfMapUnscaled * 2);
            go.transform.localPosition = newPos;
            gameObjectNotifier.Notify(go);
        });

        globalColliderTransformFetcher.AddListener((emitter, receiver) =>
        {
            m_TelsaEmitter = emitter;
            m_TelsaReceiver = receiver;
        });
    }

    public Type[] AcceptedComponents()
    {
        return new[] {typeof(IMiniMapViewComponent)};
    }

    public void Add(IComponent iComponent)
    {
        if (iComponent is IMiniMapViewComponent)
        {
            _pingMapComponent = iComponent as IMiniMapViewComponent;
        }
    }

    public void Remove(IComponent iComponent)
    {
        if (iComponent is IMiniMapViewComponent)
        {
            _pingMapComponent = null;
        }
    }
}
