/*
 * Drives the minimap ping mode from character input. While input channel 15 is positive, it opens
 * the ping context, shows the map, pushes free cursor mode and switches to the ping cursor. When
 * the input drops, it reverses the map and cursor changes at once and closes the context once a
 * timer has run out. View, mode and input components arrive through Add and Remove, and services
 * through the injected properties. OnDependenciesInjected subscribes to spawn, removal and
 * game-end events that switch pinging off or back on. Tick only counts the close timer down.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Tasks;
using UnityEngine;

sealed class MiniMapPingEngine2 : IDependencyAware, IEngine, Svelto.Ticker.ITickable
{
	IMiniMapViewComponent miniMapView;
    IMapModeSource mapModeSource;
    Vector2 pixelOffset;
    List<string> pingLabels;
    /// <summary>
    /// Seconds left before the ping context may close; reset to the view's close time on every
    /// positive input and reduced by Tick.
    /// </summary>
    float closeTimer;
    /// <summary>
    /// isPingContextOpen follows the context panel and its sounds, while isPingModeActive follows
    /// the map, cursor and free-mode state, so each set of changes happens once per transition.
    /// </summary>
    bool isPingContextOpen;
    bool isPingModeActive;
    /// <summary>
    /// Cleared when the local player's entity is removed or the game ends, and set again when the
    /// local player spawns; HandleInput does nothing while it is false.
    /// </summary>
    bool canPing = true;
    /// <summary>
    /// Records whether the minimap was already zoomed when the ping context opened, so closing the
    /// context toggles back only a zoom the context itself added.
    /// </summary>
    bool wasZoomed;
    float scaledHalfMapSize;

    [Svelto.IoC.Inject]
    ICursorMode FreeModeCursor {
        get { return cursorMode; }
        set { cursorMode = value; }
    }
    [Svelto.IoC.Inject]
    EventBus Events {
        get { return eventBus; }
        set { eventBus = value; }
    }
    [Svelto.IoC.Inject]
    EntityEventHub EntityEvents {
        get { return entityEventHub; }
        set { entityEventHub = value; }
    }
    [Svelto.IoC.Inject]
    TargetRegistry Targets {
        get { return targetRegistry; }
        set { targetRegistry = value; }
    }
    [Svelto.IoC.Inject]
    BoolEventSource GameEndEvent {
        get { return gameEndSource; }
        set { gameEndSource = value; }
    }
    ICursorMode cursorMode;
    EventBus eventBus;
    EntityEventHub entityEventHub;
    TargetRegistry targetRegistry;
    BoolEventSource gameEndSource;

    void IDependencyAware.OnDependenciesInjected()
    {
        Events.SubscribePlayerSpawned(OnPlayerSpawned);
        EntityEvents.SubscribeEntityRemoved(OnEntityRemoved);
        // The listener ignores its value: any game-end event disables pinging and undoes an active
        // ping mode.
        GameEndEvent.AddListener((value) =>
                 {
                     canPing = false;
                     if (isPingModeActive)
                     {
                         miniMapView.SetCanPing(false);
                         mapModeSource.SwitchMode(MMode.HideMap);
                         // Popping only while isPingModeActive is set keeps this pop paired with
                         // the single PushFreeMode in HandleInput.
                         FreeModeCursor.PopFreeMode();
                         // Cursor restore mirrors the release branch of HandleInput.
                         Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), Vector2.zero, UnityEngine.CursorMode.Auto);
                         isPingModeActive = false;
                     }
                 });
    }

    public Type[] AcceptedComponents()
    {
        return new Type[3]{typeof(IMiniMapViewComponent), typeof(IInputCharacterRelay), typeof(IMapModeSource)};
    }

    /// <summary>
    /// The pixel offset and half map size are cached once, when the view arrives, and IsOutsideMap
    /// uses those cached values.
    /// </summary>
    public void Add(IComponent component)
    {
        if (component is IMiniMapViewComponent)
        {
            miniMapView = component as IMiniMapViewComponent;
            pixelOffset = miniMapView.GetPixelOffset();
            scaledHalfMapSize = miniMapView.GetScaledHalfMapSize();
        }
        else if (component is IMapModeSource)
        {
            mapModeSource = component as IMapModeSource;
        }
        else if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).AddCharacterInputListener(OnCharacterInput);
        }
    }

    /// <summary>
    /// Remove only clears references and unsubscribes input; isPingModeActive, the cursor and
    /// free-mode state are left as they are.
    /// </summary>
    public void Remove(IComponent component)
    {
        if (component is IMiniMapViewComponent)
        {
            miniMapView = null;
        }
        else if (component is IMapModeSource)
        {
            mapModeSource = null;
        }
        else if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).RemoveCharacterInputListener(OnCharacterInput);
        }
    }

    /// <summary>
    /// The timer can go slightly below zero, and HandleInput treats any value at or below zero as
    /// expired.
    /// </summary>
    public void Tick(float deltaTime)
    {
        if (closeTimer > 0f)
        {
            closeTimer -= deltaTime;
        }
    }

    void OnCharacterInput(InputCharacterData input)
    {
        HandleInput(input);
    }

    void HandleInput(InputCharacterData input)
    {
        // Channel 15 of the input data selects the branch: any value above zero holds ping mode
        // open, and zero or below releases it.
        float mapInput = input.data[15];
        if (canPing)
        {
            if (mapInput > 0f)
            {
                if (!isPingContextOpen)
                {
                    SetPingContext(true);
                    Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155372), Fabric.EventAction.PlaySound);
                    isPingContextOpen = true;
                }
                if (!isPingModeActive)
                {
                    miniMapView.SetCanPing(true);
                    mapModeSource.SwitchMode(MMode.ShowMap);
                    FreeModeCursor.PushFreeMode();
                    Cursor.SetCursor(miniMapView.GetPingMouseCursor(), Vector2.zero, UnityEngine.CursorMode.Auto);
                    isPingModeActive = true;
                }
                // Refreshed on every positive input. For example, with a close time of 0.5 s, the
                // map and cursor revert on the first zero input after release, but the context
                // closes only on a zero input after Tick has run the 0.5 s down.
                closeTimer = miniMapView.GetCloseTime();
            }
            else
            {
                if (isPingContextOpen && closeTimer <= 0f)
                {
                    SetPingContext(false);
                    Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700155377), Fabric.EventAction.PlaySound);
                    isPingContextOpen = false;
                }
                if (isPingModeActive)
                {
                    miniMapView.SetCanPing(false);
                    mapModeSource.SwitchMode(MMode.HideMap);
                    FreeModeCursor.PopFreeMode();
                    Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), Vector2.zero, UnityEngine.CursorMode.Auto);
                    isPingModeActive = false;
                }
            }
        }
    }

    bool IsOutsideMap(Vector3 screenPosition)
    {
        // Mirrors x against the right screen edge and shifts by the pixel offset, measuring from
        // the map's corner. For example, width 1920, position (1800, 100) and offset (10, 20) give
        // (130, 80), which counts as outside only if either value exceeds twice the half map size.
        Vector3 mapPosition = new Vector3(Screen.width - screenPosition.x + pixelOffset.x, screenPosition.y - pixelOffset.y, screenPosition.z);

        return (mapPosition.x > scaledHalfMapSize * 2f || mapPosition.y > scaledHalfMapSize * 2f) && true;
    }

    /// <summary>
    /// Opening the context zooms the minimap if it was not zoomed, recording wasZoomed as false,
    /// and otherwise records wasZoomed as true. Closing toggles the minimap back only when
    /// wasZoomed is false, so a zoom set before pinging is kept.
    /// </summary>
    void SetPingContext(bool active)
    {
        miniMapView.SetIsPingContextActive(active);
        if (!miniMapView.GetIsMinimapZoomed() && miniMapView.GetIsPingContextActive())
        {
            miniMapView.ToggleMinimap();
            wasZoomed = false;
        }
        else if (miniMapView.GetIsPingContextActive())
        {
            wasZoomed = true;
        }
        if (!wasZoomed && !miniMapView.GetIsPingContextActive())
        {
            miniMapView.ToggleMinimap();
        }
    }

    void OnEntityRemoved(int playerId)
    {
        // Only the local player's removal stops pinging; removals of other players are ignored.
        if (playerId == Targets.GetPlayerId())
        {
            canPing = false;
            if (isPingModeActive)
            {
                miniMapView.SetCanPing(false);
                mapModeSource.SwitchMode(MMode.HideMap);
                FreeModeCursor.PopFreeMode();
                Cursor.SetCursor(miniMapView.GetDefaultMouseCursor(), Vector2.zero, UnityEngine.CursorMode.Auto);
                isPingModeActive = false;
            }
        }
    }

    /// <summary>
    /// This only re-enables pinging; ping mode itself starts again only on the next positive input.
    /// </summary>
    void OnPlayerSpawned(PlayerInfo player)
    {
        if (player.playerId == Targets.GetPlayerId())
        {
            canPing = true;
        }
    }
}
