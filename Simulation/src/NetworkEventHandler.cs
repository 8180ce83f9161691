using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;

/// <summary>
/// Routes incoming events by code to the handlers registered for it. Several handlers for the same
/// code are combined into one multicast delegate.
/// </summary>
internal abstract class NetworkEventHandler : FriendEventRegistry, IListenerFactory
{
    protected ConnectionProxy connection;
    protected IHandlerFactory2 handlerFactory;
    private Action _onUpdate;
    private Action _onLateUpdate;
    private Dictionary<int, Action<EventData>> _eventHandlers = new Dictionary<int, Action<EventData>>();

    public NetworkEventHandler(IHandlerFactory2 factory, ConnectionProxy proxy)
    {
        handlerFactory = factory;
        connection = proxy;
        // The handler registers itself with the proxy when it is constructed. UnregisterAll is the
        // matching detach call.
        proxy.AddEventHandler(this);
    }

    /// <summary>
    /// Synchronized locks on this instance, so these adds and removes are serialised against each
    /// other.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddUpdateListener(Action listener)
    {
        _onUpdate += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveUpdateListener(Action listener)
    {
        _onUpdate -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLateUpdateListener(Action listener)
    {
        _onLateUpdate += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLateUpdateListener(Action listener)
    {
        _onLateUpdate -= listener;
    }

    public bool IsConnected()
    {
        return connection.IsReady();
    }

    public TListener CreateListener<TListener>(Action callback) where TListener : IVoidListener
    {
        TListener listener = handlerFactory.CreateHandler<TListener>(callback);
        AddHandler(listener as IEventRegistrant);
        return listener;
    }

    public TListener Bind<TListener, TData>(Action<TData> callback) where TListener : IEventHandler<TData>
    {
        TListener listener = handlerFactory.CreateHandler<TListener, TData>(callback);
        AddHandler(listener as IEventRegistrant);
        return listener;
    }

    public TListener CreateListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : DualDataListener<TData1, TData2>
    {
        TListener listener = handlerFactory.CreateHandler<TListener, TData1, TData2>(callback);
        AddHandler(listener as IEventRegistrant);
        return listener;
    }

    /// <summary>
    /// Clears all event handlers and detaches from the connection. Update listeners stay
    /// registered.
    /// </summary>
    public void UnbindAll()
    {
        _eventHandlers.Clear();
        connection.RemoveEventHandler(this);
    }

    public void Unbind(IEventHandler2 handler)
    {
        RemoveHandler(handler as IEventRegistrant);
    }

    /// <summary>
    /// Codes with no registered handler are ignored.
    /// </summary>
    public void DispatchEvent(EventData eventData)
    {
        if (_eventHandlers.ContainsKey(eventData.Code))
        {
            _eventHandlers[eventData.Code](eventData);
        }
    }

    public void InvokeUpdate()
    {
        if (_onUpdate != null)
        {
            _onUpdate();
        }
    }

    public void InvokeLateUpdate()
    {
        if (_onLateUpdate != null)
        {
            _onLateUpdate();
        }
    }

    /// <summary>
    /// Same as AddUpdateListener but without taking the instance lock. It should only be called
    /// from the thread that adds the other listeners.
    /// </summary>
    public void AddUpdateListenerUnsynced(Action listener)
    {
        _onUpdate += listener;
    }

    protected void AddHandler(IEventRegistrant handler)
    {
        // The code is cast to a byte, so values above 255 wrap and share a slot with a lower code.
        int code = (byte)handler.GetByteCode();
        if (!_eventHandlers.ContainsKey(code))
        {
            _eventHandlers.Add(code, new Action<EventData>(handler.HandleEvent));
            return;
        }
        _eventHandlers[code] += new Action<EventData>(handler.HandleEvent);
    }

    private void RemoveHandler(IEventRegistrant handler)
    {
        int code = (byte)handler.GetByteCode();
        if (_eventHandlers.ContainsKey(code))
        {
            // When this is the last delegate for the code, the entry is removed entirely rather
            // than leaving an empty delegate behind. Removing a handler that was never added still
            // drops that code's whole entry if it holds a single delegate.
            if (_eventHandlers[code].GetInvocationList().Length > 1)
            {
                _eventHandlers[code] -= new Action<EventData>(handler.HandleEvent);
            }
            else
            {
                _eventHandlers.Remove(code);
            }
        }
    }
}
