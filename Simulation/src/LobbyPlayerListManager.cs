/*
 * Passes lobby player join and leave events to every registered player list view and tracks a
 * visibility flag. Injection subscribes both handlers to the event bus, and framework teardown
 * unsubscribes them. Views are added and removed by their owners. CloseAll closes every view, sets
 * the flag to visible, and calls the current OnClosed once.
 */
using System;
using Svelto.Context;
using Svelto.ECS;
using UnityEngine;
using Svelto.IoC;
using System.Collections.Generic;

internal sealed class LobbyPlayerListManager : IDependencyAware, IWaitForFrameworkDestruction
{
    List<LobbyPlayerListView> playerViews = new List<LobbyPlayerListView>();
    public Action OnClosed;

    EventBus eventBus;

    [Inject]
    public EventBus EventBus
    {
        private get { return eventBus; }
        set { eventBus = value; }
    }

    bool isVisible;

    public LobbyPlayerListManager()
    {
        // OnClosed starts as a no-op so CloseAll can call it directly. The flag starts false while
        // a world switch is pending.
        OnClosed = DoNothing;
        SetVisible(!WorldSwitcher.IsPendingSwitch());
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.RegisterOnPlayerRegistered(OnPlayerJoined);
        EventBus.AddPlayerRemovedListener(OnPlayerLeft);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.UnregisterOnPlayerRegistered(OnPlayerJoined);
        EventBus.RemovePlayerRemovedListener(OnPlayerLeft);
    }

    void SetVisible(bool value)
    {
        isVisible = value;
    }

    public bool IsVisible()
    {
        return isVisible;
    }

    public void AddPlayerView(LobbyPlayerListView view)
    {
        playerViews.Add(view);
        // A new view is active only while a world switch is pending, which is the opposite of the
        // manager's initial visibility.
        view.gameObject.SetActive(WorldSwitcher.IsPendingSwitch());
    }

    public void RemovePlayerView(LobbyPlayerListView view)
    {
        playerViews.Remove(view);
    }

    public void OnPlayerJoined(PlayerInfo player)
    {
        for (int i = 0; i < playerViews.Count; i++)
        {
            playerViews[i].PlayerJoined(player.playerName, player.playerId, player.teamId);
        }
    }

    public void OnPlayerLeft(BaseEventArgs data)
    {
        for (int i = 0; i < playerViews.Count; i++)
        {
            playerViews[i].PlayerLeft(data.playerName, data.playerId);
        }
    }

    public void CloseAll()
    {
        for (int i = 0; i < playerViews.Count; i++)
        {
            playerViews[i].Close();
        }

        SetVisible(true);
        // The handler is called once and then replaced by an empty delegate, so later CloseAll
        // calls notify nobody unless OnClosed is reassigned.
        OnClosed();

        OnClosed = delegate
        {
        };

        Utility.Console.Log(ResourceStrings.Lookup(-700060945));
    }

    private static void DoNothing()
    {
    }
}
