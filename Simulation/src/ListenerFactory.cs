/*
 * Maps each listener interface to the class that implements it and builds instances on request.
 * The constructor fills the map once. Each CreateHandler overload looks up the class for its type
 * argument, creates it through its parameterless constructor, and attaches the callback using the
 * setter that matches the interface's arity.
 */
using System;
using System.Collections.Generic;

internal sealed class ListenerFactory : ModuleBase, IHandlerFactory2
{
    /// <summary>
    /// Keys are interface types and values are implementation types. Each interface can be
    /// registered only once, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    readonly Dictionary<System.Type, System.Type> listenerTypes = new Dictionary<Type, Type>();

    public ListenerFactory()
    {
        RegisterListener<FriendsListChangedEvent, FriendStatusChangedHandler>();
        RegisterListener<FriendInviteEvent, FriendInviteAcceptedHandler>();
        RegisterListener<FriendUnfriendedEvent, FriendInviteCancelledHandler>();
        RegisterListener<StartFriendChatEvent, FriendChatHandler>();
        RegisterListener<FriendsUpdatedEvent, FriendInviteReceivedHandler>();
        RegisterListener<FriendBlockedEvent, FriendRemovedEventHandler>();
        RegisterListener<FriendsRefreshedEvent, FriendListRefreshedHandler>();
        RegisterListener<FriendAddedEvent, PersonalInvitationDeclinedService>();
        RegisterListener<IEventReceiver2, PhotonCloneEventHandler>();
        RegisterListener<IEventSubscriber, PlatoonDisbandedHandler>();
        RegisterListener<IEventMarker, PlatoonIdealLobbyChangedHandler>();
        RegisterListener<ISocialEventHandler, PlatoonInviteCancelledHandler>();
        RegisterListener<PlatoonRefreshedEvent, PlatoonRefreshedHandler>();
        RegisterListener<ISocialHandler, PlatoonInviteHandler>();
        RegisterListener<IPhotonEventHandler, PlatoonMemberLeftHandler>();
        RegisterListener<ISocialEventListener, PlatoonMemberStatusHandler>();
        RegisterListener<IInviteEvents, PhotonInviteEventHandler>();
    }

    public ListenerInterface CreateHandler<ListenerInterface, CallBackArg1, CallbackArg2>(Action<CallBackArg1, CallbackArg2> action) where ListenerInterface : DualDataListener<CallBackArg1, CallbackArg2>
    {
        // The cast holds because RegisterListener only accepts implementations of the registered
        // interface, and its new() constraint ensures Activator can create them.
        ListenerInterface listener = (ListenerInterface) System.Activator.CreateInstance(GetListenerType<ListenerInterface>());
        listener.SetCallBack(action);
        return listener;
    }

    public ListenerInterface CreateHandler<ListenerInterface, CallBackArg>(Action<CallBackArg> action) where ListenerInterface : IEventHandler<CallBackArg>
    {
        ListenerInterface listener = (ListenerInterface) System.Activator.CreateInstance(GetListenerType<ListenerInterface>());
        listener.SetCompletionHandler(action);
        return listener;
    }

    public ListenerInterface CreateHandler<ListenerInterface>(Action action) where ListenerInterface : IVoidListener
    {
        ListenerInterface listener = (ListenerInterface) System.Activator.CreateInstance(GetListenerType<ListenerInterface>());
        listener.AddCompletedListener(action);
        return listener;
    }

    /// <summary>
    /// An unregistered interface type throws instead of returning null, so a missing registration
    /// fails at the CreateHandler call.
    /// </summary>
    System.Type GetListenerType<ListenerInterface>()
    {
        if (listenerTypes.ContainsKey(typeof (ListenerInterface)))
        {
            return listenerTypes[typeof(ListenerInterface)];
        }
        else throw new Exception(ResourceStrings.Lookup(-700075591));
    }

    /// <summary>
    /// The constraints check at compile time that the implementation fits the interface and has a
    /// parameterless constructor; the Activator calls above depend on both.
    /// </summary>
    void RegisterListener<Interface, Implementation>() where Interface : IEventHandler2 where Implementation : Interface, new()
    {
        listenerTypes.Add(typeof (Interface), typeof (Implementation));
    }
}
