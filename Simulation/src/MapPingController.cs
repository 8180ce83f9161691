/*
 * Lets the local player place pings on the map. Holding one of three input channels opens a
 * selector at the cursor, and Tick then highlights a ping type from the cursor's angle and counts
 * down the cooldown. Releasing the input casts a ray onto the terrain, through the minimap or
 * through the main camera, and places the ping there. A placed ping is drawn through delegate
 * fields that Add wires to view components, counted against a cap that starts the cooldown, and
 * sent over the network. SendPing draws a ping for any owner without counting or sending it. The
 * map corners and sizes come in through callbacks and must be set before any ping is placed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fabric;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MapPingController : IDependencyAware, IEngine, ITickable
{
    public MapPingController()
    {
        // Until OnInitializePingTimesAndNumber overrides them, pings last 5 seconds and 2 pings
        // start a 10 second cooldown. Both ping types start as GOING_HERE.
        this.currentPingType = PingType.GOING_HERE;
        this.lastPingType = PingType.GOING_HERE;
        this.pingDuration = 5f;
        this.cooldownDuration = 10f;
        this.maxActivePings = 2;
        // Every output delegate starts as an empty lambda, so it can be invoked before any view
        // subscribes. Removing the last subscriber still leaves the no-op in place.
        this.showSelector = delegate(Vector3 position, float scale)
        {
        };
        this.hideSelector = delegate(Vector3 position)
        {
        };
        this.showIndicator = delegate(PingType type, Vector3 position, string owner, float duration)
        {
        };
        this.showPingAtLocation = delegate(Vector3 position, PingType type, string owner, float duration)
        {
        };
        this.grayOutSelectors = delegate(bool gray)
        {
        };
        this.setProgressBar = delegate(float progress)
        {
        };
        this.drawLine = delegate(float x, float y)
        {
        };
        this.showPingMessage = delegate(string owner, PingType type)
        {
        };
        this.selectPingType = delegate(bool selected, PingType type)
        {
        };
        // The three sound names are indexed by (int)PingType when a ping is shown, so their order
        // must follow the numeric values of the ping types that are played.
        this.inputPlugins = new List<IInputPlugin>();
        this.pingSounds = new List<string>();
        this.pingSounds.Add(ResourceStrings.Lookup(-700159016));
        this.pingSounds.Add(ResourceStrings.Lookup(-700159169));
        this.pingSounds.Add(ResourceStrings.Lookup(-700159213));
    }

    /// <summary>
    /// Each private event wraps one delegate field with synchronized add and remove, so subscribing
    /// locks on this instance. The fields themselves are invoked directly, without the lock.
    /// </summary>
    private event Action<Vector3, float> ShowSelectorRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.showSelector += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.showSelector -= value;
        }
    }

    private event Action<Vector3> HideSelectorRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.hideSelector += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.hideSelector -= value;
        }
    }

    private event Action<PingType, Vector3, string, float> ShowIndicatorRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.showIndicator += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.showIndicator -= value;
        }
    }

    private event Action<Vector3, PingType, string, float> ShowPingAtLocationRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.showPingAtLocation += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.showPingAtLocation -= value;
        }
    }

    private event Action<bool> GrayOutSelectorsRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.grayOutSelectors += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.grayOutSelectors -= value;
        }
    }

    private event Action<float> ProgressBarChanged
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.setProgressBar += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.setProgressBar -= value;
        }
    }

    private event Action<float, float> DrawLineRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.drawLine += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.drawLine -= value;
        }
    }

    private event Action<string, PingType> PingMessageRequested
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.showPingMessage += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.showPingMessage -= value;
        }
    }

    private event Action<bool, PingType> PingTypeSelectionChanged
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.selectPingType += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.selectPingType -= value;
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // The map corners arrive only through this listener, so it must have fired before any ping
        // is placed or sent.
        this.MapTransformNotifier.AddListener(new Action<Transform, Transform>(this.OnMapTransformsChanged));
    }

    [Inject]
    private NetworkSender EventSender
    {
        get
        {
            return this.eventSender;
        }
        set
        {
            this.eventSender = value;
        }
    }

    [Inject]
    private TargetRegistry Targets
    {
        get
        {
            return this.targets;
        }
        set
        {
            this.targets = value;
        }
    }

    [Inject]
    private NameIdRegistry PlayerNames
    {
        get
        {
            return this.playerNames;
        }
        set
        {
            this.playerNames = value;
        }
    }

    [Inject]
    private ProgressNotifier CooldownNotifier
    {
        get
        {
            return this.cooldownNotifier;
        }
        set
        {
            this.cooldownNotifier = value;
        }
    }

    [Inject]
    private TransformChangedNotifier MapTransformNotifier
    {
        get
        {
            return this.mapTransformNotifier;
        }
        set
        {
            this.mapTransformNotifier = value;
        }
    }

    [Inject]
    private PingEventBus PingEvents
    {
        get
        {
            return this.pingEvents;
        }
        set
        {
            this.pingEvents = value;
        }
    }

    public Type[] AcceptedComponents()
    {
        return new Type[]
        {
            typeof(IInputCharacterRelay),
            typeof(MapComponent),
            typeof(IPingView),
            typeof(IGameLifecycle),
            typeof(IPingMessageDisplayerComponent),
            typeof(IPingTypeComponent)
        };
    }

    public void AddInputPlugin(IComponent component)
    {
        // Components that are not IInputPlugin are ignored.
        if (component is IInputPlugin)
        {
            this.inputPlugins.Add((IInputPlugin)component);
        }
    }

    public void RemoveInputPlugin(IComponent component)
    {
        if (component is IInputPlugin)
        {
            this.inputPlugins.Remove((IInputPlugin)component);
        }
    }

    public void Add(IComponent component)
    {
        // The branches are exclusive, so a component that implements several of the accepted types
        // is wired only through the first matching branch.
        if (component is MapComponent)
        {
            (component as MapComponent).InitializeMapSize += this.OnInitializeMapSize;
            (component as MapComponent).PingTypeSelected += this.OnPingTypeSelected;
            // MapComponent feeds the map size and the type choice in, and receives every selector,
            // progress, line and indicator call out.
            this.GrayOutSelectorsRequested += (component as MapComponent).ChangeSelectorsColorToGray;
            this.ProgressBarChanged += (component as MapComponent).SetProgressBar;
            this.DrawLineRequested += (component as MapComponent).DrawLine;
            this.ShowSelectorRequested += (component as MapComponent).ShowPingSelector;
            this.HideSelectorRequested += (component as MapComponent).HidePingSelector;
            this.ShowIndicatorRequested += (component as MapComponent).ShowPingIndicator;
        }
        else if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).AddCharacterInputListener(new Action<InputCharacterData>(this.OnCharacterInput));
        }
        else if (component is IPingView)
        {
            (component as IPingView).OnPingDestroyed += this.OnPingDestroyed;
            // IPingView supplies the ping timing, reports destroyed pings that free an active
            // slot, and draws pings at their world locations.
            this.ShowPingAtLocationRequested += (component as IPingView).ShowPingAtLocation;
            (component as IPingView).InitializePingTimesAndNumber += this.OnInitializePingTimesAndNumber;
        }
        else if (component is IGameLifecycle)
        {
            (component as IGameLifecycle).RegisterStartCallback(new Action(this.OnGameStarted));
            (component as IGameLifecycle).RegisterPauseCallback(new Action(this.OnGamePaused));
        }
        else if (component is IPingMessageDisplayerComponent)
        {
            this.PingMessageRequested += (component as IPingMessageDisplayerComponent).ShowPingMessage;
        }
        else if (component is IPingTypeComponent)
        {
            this.PingTypeSelectionChanged += (component as IPingTypeComponent).SelectPingType;
        }
    }

    public void Remove(IComponent component)
    {
        // Must mirror Add branch by branch, so every handler attached there is detached with the
        // same method.
        if (component is MapComponent)
        {
            (component as MapComponent).InitializeMapSize -= this.OnInitializeMapSize;
            (component as MapComponent).PingTypeSelected -= this.OnPingTypeSelected;
            this.GrayOutSelectorsRequested -= (component as MapComponent).ChangeSelectorsColorToGray;
            this.ProgressBarChanged -= (component as MapComponent).SetProgressBar;
            this.DrawLineRequested -= (component as MapComponent).DrawLine;
            this.ShowSelectorRequested -= (component as MapComponent).ShowPingSelector;
            this.HideSelectorRequested -= (component as MapComponent).HidePingSelector;
            this.ShowIndicatorRequested -= (component as MapComponent).ShowPingIndicator;
        }
        else if (component is IInputCharacterRelay)
        {
            (component as IInputCharacterRelay).RemoveCharacterInputListener(new Action<InputCharacterData>(this.OnCharacterInput));
        }
        else if (component is IPingView)
        {
            (component as IPingView).OnPingDestroyed -= this.OnPingDestroyed;
            this.ShowPingAtLocationRequested -= (component as IPingView).ShowPingAtLocation;
            (component as IPingView).InitializePingTimesAndNumber -= this.OnInitializePingTimesAndNumber;
        }
        else if (component is IGameLifecycle)
        {
            (component as IGameLifecycle).UnregisterStartCallback(new Action(this.OnGameStarted));
            (component as IGameLifecycle).UnregisterPauseCallback(new Action(this.OnGamePaused));
        }
        else if (component is IPingMessageDisplayerComponent)
        {
            this.PingMessageRequested -= (component as IPingMessageDisplayerComponent).ShowPingMessage;
        }
        else if (component is IPingTypeComponent)
        {
            this.PingTypeSelectionChanged -= (component as IPingTypeComponent).SelectPingType;
        }
    }

    public void Tick(float deltaSec)
    {
        if (this.cooldownRemaining > 0f)
        {
            // The countdown subtracts Time.deltaTime. Progress rises from 0 to 1, so with
            // cooldownDuration 10 and 7.5 seconds remaining it reports 0.25.
            this.cooldownRemaining -= Time.deltaTime;
            this.setProgressBar(1f - this.cooldownRemaining / this.cooldownDuration);
        }
        else if (this.isCoolingDown)
        {
            // Runs on the first tick after the countdown reaches zero or below. isCoolingDown
            // limits this reset to one run, which clears the bar, restores the selector colour and
            // posts an audio event.
            this.isCoolingDown = false;
            this.setProgressBar(0f);
            this.grayOutSelectors(this.isCoolingDown);
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159224));
        }
        if (this.isSelectorOpen)
        {
            // Converts the selector origin to minimap coordinates: x is measured from the right
            // screen edge plus mapLocation.x, and y is offset by mapLocation.y.
            Vector3 originOnMap = new Vector3((float)Screen.width - this.pingOrigin.x + this.mapLocation.x, this.pingOrigin.y - this.mapLocation.y, this.pingOrigin.z);
            Vector3 mousePosition = Input.mousePosition;
            // Applies the same 16 pixel downward shift that OpenPingSelector gave the origin, so
            // an unmoved cursor gives a zero direction.
            mousePosition = new Vector3(mousePosition.x, mousePosition.y - 16f, mousePosition.z);
            Vector3 mouseOnMap = new Vector3((float)Screen.width - mousePosition.x + this.mapLocation.x, mousePosition.y - this.mapLocation.y, mousePosition.z);
            Vector3 direction = mouseOnMap - originOnMap;
            // Negating x undoes the mirrored x axis, so direction points the way the cursor moved
            // on screen.
            direction = new Vector3(-direction.x, direction.y, direction.z);
            // Vector3.Angle is unsigned (0 to 180). The dot product with right gives the side, and
            // a cursor to the right gets a negative angle, so a positive angle means left.
            float angle = Vector3.Angle(Vector3.up, direction);
            float side = Vector3.Dot(Vector3.right, direction);
            float scale = 1f;
            if (side > 0f)
            {
                angle = -angle;
            }
            // The scale matches the selector size chosen in OpenPingSelector: 2 outside the
            // minimap and 1.5 inside.
            if (this.isOutsideMinimap)
            {
                scale = 2f;
            }
            else
            {
                scale = 1.5f;
            }
            // The cursor must leave a dead zone of 16 * heightInWorld / heightOnMap * scale before
            // a type is highlighted. For example, heightInWorld 100, heightOnMap 50 and scale 2
            // need a distance over 64. During cooldown nothing is highlighted.
            if (direction.magnitude > 16f * (this.heightInWorld / this.heightOnMap) * scale && this.cooldownRemaining <= 0f)
            {
                // Above 60 degrees selects DANGER, below -60 selects MOVE_HERE, and the cone in
                // between selects GOING_HERE. Exactly 60 or -60 matches no branch and leaves the
                // highlight unchanged.
                if (angle > 60f)
                {
                    this.selectPingType(true, PingType.DANGER);
                    this.selectPingType(false, PingType.MOVE_HERE);
                    this.selectPingType(false, PingType.GOING_HERE);
                }
                else if (angle < -60f)
                {
                    this.selectPingType(true, PingType.MOVE_HERE);
                    this.selectPingType(false, PingType.GOING_HERE);
                    this.selectPingType(false, PingType.DANGER);
                }
                else if (angle < 60f && angle > -60f)
                {
                    this.selectPingType(true, PingType.GOING_HERE);
                    this.selectPingType(false, PingType.MOVE_HERE);
                    this.selectPingType(false, PingType.DANGER);
                }
            }
            else
            {
                // Inside the dead zone or during cooldown, all highlights clear and the current
                // type reverts to the one fixed by the pressed input.
                this.selectPingType(false, PingType.MOVE_HERE);
                this.selectPingType(false, PingType.GOING_HERE);
                this.selectPingType(false, PingType.DANGER);
                this.currentPingType = this.lastPingType;
            }
        }
    }

    private void OnCharacterInput(InputCharacterData input)
    {
        // Channels 16, 18 and 17 are read as danger, going-here and move-here. They are checked in
        // that order, so danger wins when several are held.
        float dangerInput = input.data[16];
        float goingHereInput = input.data[18];
        float moveHereInput = input.data[17];
        // While any channel is non-zero the method returns early. Only the first held frame opens
        // the selector and fixes lastPingType; later frames change nothing.
        if (dangerInput != 0f)
        {
            if (!this.isSelectorOpen)
            {
                this.OpenPingSelector();
                this.lastPingType = PingType.DANGER;
                this.currentPingType = this.lastPingType;
            }
            return;
        }
        if (goingHereInput != 0f)
        {
            if (!this.isSelectorOpen)
            {
                this.OpenPingSelector();
                this.lastPingType = PingType.GOING_HERE;
                this.currentPingType = this.lastPingType;
            }
            return;
        }
        if (moveHereInput != 0f)
        {
            if (!this.isSelectorOpen)
            {
                this.OpenPingSelector();
                this.lastPingType = PingType.MOVE_HERE;
                this.currentPingType = this.lastPingType;
            }
            return;
        }
        // A frame with no channel held counts as a release. A ping is placed only if the selector
        // is open, fewer than maxActivePings are active, the cooldown has ended and the game is
        // running.
        if (this.isSelectorOpen && this.activePingCount < this.maxActivePings && this.cooldownRemaining <= 0f && this.isGameRunning)
        {
            if (!this.isOutsideMinimap)
            {
                // Maps the origin to fractions of the minimap extent (twice heightInWorld) and
                // interpolates between the corners. For example, origin x 50 with heightInWorld
                // 100 gives 0.25 of the way from the start corner to the end corner.
                Vector3 originOnMap = this.pingOrigin;
                originOnMap = new Vector3((float)Screen.width - originOnMap.x + this.mapLocation.x, originOnMap.y - this.mapLocation.y, originOnMap.z);
                float mapX = originOnMap.x / (this.heightInWorld * 2f);
                float mapY = originOnMap.y / (this.heightInWorld * 2f);
                // The ray starts at height 1000000 and points straight down, so it meets the
                // highest surface on layers 16 and 17 (bits 65536 and 131072). Only the hit's
                // height is used.
                Ray ray = new Ray(new Vector3((this.mapEndCorner.position.x - this.mapStartCorner.position.x) * mapX + this.mapStartCorner.position.x, 1000000f, (this.mapEndCorner.position.z - this.mapStartCorner.position.z) * mapY + this.mapStartCorner.position.z), Vector3.down);
                LayerMask layerMask = 0;
                layerMask |= 65536;
                layerMask |= 131072;
                RaycastHit raycastHit;
                Physics.Raycast(ray, out raycastHit, 1000000000f, layerMask);
                Vector3 worldPosition = new Vector3((this.mapEndCorner.position.x - this.mapStartCorner.position.x) * mapX + this.mapStartCorner.position.x, raycastHit.point.y, (this.mapEndCorner.position.z - this.mapStartCorner.position.z) * mapY + this.mapStartCorner.position.z);
                // This bounds test passes only when the start corner has the larger x and the
                // smaller z. Points outside the map are dropped without any feedback.
                if (worldPosition.x < this.mapStartCorner.position.x && worldPosition.x > this.mapEndCorner.position.x && worldPosition.z > this.mapStartCorner.position.z && worldPosition.z < this.mapEndCorner.position.z)
                {
                    this.PlaceMinimapPing(worldPosition);
                }
            }
            else
            {
                // The shifted screen origin is cast through the main camera up to 1000 units. A
                // miss, or a hit beyond the corners, posts an audio event instead of placing a
                // ping.
                Ray ray = Camera.main.ScreenPointToRay(this.pingOrigin);
                LayerMask layerMask = 0;
                layerMask |= 65536;
                layerMask |= 131072;
                RaycastHit raycastHit;
                if (Physics.Raycast(ray, out raycastHit, 1000f, layerMask) && raycastHit.point.z < this.mapEndCorner.position.z && raycastHit.point.x < this.mapStartCorner.position.x && raycastHit.point.x > this.mapEndCorner.position.x && raycastHit.point.z > this.mapStartCorner.position.z)
                {
                    this.PlaceWorldPing(raycastHit.point);
                }
                else
                {
                    EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159121), EventAction.PlaySound);
                }
            }
        }
        // A release always closes the selector, whether or not a ping was placed.
        if (this.isSelectorOpen)
        {
            this.hideSelector(Vector3.zero);
            this.isSelectorOpen = false;
        }
    }

    /// <summary>
    /// Draws a ping for the given owner without counting it, starting a cooldown or sending a
    /// network event. The world position becomes a fraction between the corners: with start x 100,
    /// end x -100 and position x 0 it gives 0.5, which with heightOnMap 50 puts the indicator at
    /// 50.
    /// </summary>
    public void SendPing(Vector3 position, PingType type, string owner)
    {
        this.showPingAtLocation(position, type, owner, this.pingDuration);
        this.showPingMessage(owner, type);
        Vector2 mapPosition = Vector2.zero;
        mapPosition.x = (position.x - this.mapStartCorner.position.x) / (this.mapEndCorner.position.x - this.mapStartCorner.position.x);
        mapPosition.y = (position.z - this.mapStartCorner.position.z) / (this.mapEndCorner.position.z - this.mapStartCorner.position.z);
        Vector3 indicatorPosition = new Vector3(mapPosition.x * this.heightOnMap * 2f, mapPosition.y * this.heightOnMap * 2f);
        this.showIndicator(type, indicatorPosition, owner, this.pingDuration);
        EventManager.Instance.PostEvent(this.pingSounds[(int)type], EventAction.PlaySound);
    }

    /// <summary>
    /// Places the local player's ping from the minimap. The indicator position is the selector
    /// origin rescaled from the minimap extent (heightInWorld * 2) to the indicator extent
    /// (heightOnMap * 2).
    /// </summary>
    private void PlaceMinimapPing(Vector3 position)
    {
        this.showPingAtLocation(position, this.currentPingType, this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.pingDuration);
        this.showPingMessage(this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.currentPingType);
        Vector3 originOnMap = new Vector3((float)Screen.width - this.pingOrigin.x + this.mapLocation.x, this.pingOrigin.y - this.mapLocation.y, this.pingOrigin.z);
        this.showIndicator(this.currentPingType, new Vector3(originOnMap.x / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.y / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.z), this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.pingDuration);
        EventManager.Instance.PostEvent(this.pingSounds[(int)this.currentPingType], EventAction.PlaySound);
        // Reaching maxActivePings starts the cooldown and resets the count to zero. With the
        // default of 2, the second ping starts a 10 second cooldown.
        this.activePingCount++;
        if (this.activePingCount == this.maxActivePings)
        {
            this.cooldownRemaining = this.cooldownDuration;
            this.isCoolingDown = true;
            this.setProgressBar(0f);
            this.grayOutSelectors(this.isCoolingDown);
            this.CooldownNotifier.NotifyProgress(this.cooldownDuration);
            this.activePingCount = 0;
        }
        // Sent after the local display is updated; it carries the player's id, group, selected
        // type and world position.
        this.EventSender.SendEvent(NetworkEvents.NetworkEvent.MapPingEvent, new MapPingEventArgs(this.Targets.GetPlayerId(), this.Targets.GetGroup(TargetType.Player, this.Targets.GetPlayerId()), this.currentPingType, position));
    }

    private void PlaceWorldPing(Vector3 position)
    {
        // Matches PlaceMinimapPing, except that the indicator position comes from the world point,
        // the same way SendPing computes it.
        this.showPingAtLocation(position, this.currentPingType, this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.pingDuration);
        this.showPingMessage(this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.currentPingType);
        Vector2 mapPosition = Vector2.zero;
        mapPosition.x = (position.x - this.mapStartCorner.position.x) / (this.mapEndCorner.position.x - this.mapStartCorner.position.x);
        mapPosition.y = (position.z - this.mapStartCorner.position.z) / (this.mapEndCorner.position.z - this.mapStartCorner.position.z);
        Vector3 indicatorPosition = new Vector3(mapPosition.x * this.heightOnMap * 2f, mapPosition.y * this.heightOnMap * 2f);
        this.showIndicator(this.currentPingType, indicatorPosition, this.PlayerNames.GetName(this.Targets.GetPlayerId()), this.pingDuration);
        EventManager.Instance.PostEvent(this.pingSounds[(int)this.currentPingType], EventAction.PlaySound);
        this.activePingCount++;
        if (this.activePingCount == this.maxActivePings)
        {
            this.cooldownRemaining = this.cooldownDuration;
            this.isCoolingDown = true;
            this.setProgressBar(0f);
            this.grayOutSelectors(this.isCoolingDown);
            this.CooldownNotifier.NotifyProgress(this.cooldownDuration);
            this.activePingCount = 0;
        }
        this.EventSender.SendEvent(NetworkEvents.NetworkEvent.MapPingEvent, new MapPingEventArgs(this.Targets.GetPlayerId(), this.Targets.GetGroup(TargetType.Player, this.Targets.GetPlayerId()), this.currentPingType, position));
    }

    private void OpenPingSelector()
    {
        // The origin stored below, shifted 16 pixels down, is read both by Tick and by the release
        // handling.
        this.isSelectorOpen = true;
        this.pingOrigin = Input.mousePosition;
        this.pingOrigin = new Vector3(this.pingOrigin.x, this.pingOrigin.y - 16f, this.pingOrigin.z);
        Vector3 originOnMap = new Vector3((float)Screen.width - this.pingOrigin.x + this.mapLocation.x, this.pingOrigin.y - this.mapLocation.y, this.pingOrigin.z);
        // The origin counts as outside when either coordinate exceeds twice heightInWorld. Only
        // the upper bounds are tested, so negative coordinates count as inside. The selector is
        // drawn at scale 2 outside and 1.5 inside.
        if (originOnMap.x > this.heightInWorld * 2f || originOnMap.y > this.heightInWorld * 2f)
        {
            this.showSelector(new Vector3(originOnMap.x / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.y / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.z), 2f);
            this.isOutsideMinimap = true;
        }
        else
        {
            this.showSelector(new Vector3(originOnMap.x / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.y / (this.heightInWorld * 2f) * this.heightOnMap * 2f, originOnMap.z), 1.5f);
            this.isOutsideMinimap = false;
        }
        // A different audio event plays when the selector opens during cooldown.
        if (this.cooldownRemaining > 0f)
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159164), EventAction.PlaySound);
        }
        else
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159224), EventAction.PlaySound);
        }
    }

    private void OnMapTransformsChanged(Transform startCorner, Transform endCorner)
    {
        // These corners drive every map-to-world interpolation and every bounds test.
        this.mapStartCorner = startCorner;
        this.mapEndCorner = endCorner;
    }

    private void OnInitializeMapSize(float heightInWorld, float heightOnMap, Vector2 mapLocation)
    {
        // Every screen-to-map conversion reads these values. A zero heightOnMap makes the dead
        // zone in Tick infinite, so no type is ever highlighted.
        this.heightInWorld = heightInWorld;
        this.heightOnMap = heightOnMap;
        this.mapLocation = mapLocation;
    }

    private void OnPingDestroyed()
    {
        // Frees one active slot. The count stops at zero, since reaching the cap already resets it
        // to zero while earlier pings may still be shown.
        if (this.activePingCount > 0)
        {
            this.activePingCount--;
        }
    }

    private void OnPingTypeSelected(PingType type)
    {
        // UNKNOWN restores the type fixed by the pressed input.
        if (type == PingType.UNKNOWN)
        {
            this.currentPingType = this.lastPingType;
        }
        else
        {
            this.currentPingType = type;
        }
    }

    private void OnGameStarted()
    {
        // Placement needs isGameRunning, which stays false until this start callback fires.
        this.isGameRunning = true;
    }

    private void OnGamePaused()
    {
        this.isGameRunning = false;
    }

    private void OnInitializePingTimesAndNumber(float duration, float cooldown, int maxPings)
    {
        // The new values apply to later pings; a cooldown already running keeps its remaining
        // time.
        this.pingDuration = duration;
        this.cooldownDuration = cooldown;
        this.maxActivePings = maxPings;
    }

    private List<IInputPlugin> inputPlugins;

    private List<string> pingSounds;

    private Transform mapStartCorner;

    private Transform mapEndCorner;

    /// <summary>
    /// Screen position, shifted 16 pixels down, where the selector was opened.
    /// </summary>
    private Vector3 pingOrigin;

    /// <summary>
    /// The type a placed ping uses; it follows the selector and falls back to lastPingType.
    /// </summary>
    private PingType currentPingType;

    private PingType lastPingType;

    private Vector2 mapLocation;

    /// <summary>
    /// Pings placed since the last cooldown began, minus those reported destroyed.
    /// </summary>
    private int activePingCount;

    private float heightInWorld;

    private float heightOnMap;

    /// <summary>
    /// Seconds left in the cooldown. It can end slightly below zero, and every check treats a value
    /// at or below zero as ready.
    /// </summary>
    private float cooldownRemaining;

    private float pingDuration;

    private float cooldownDuration;

    private int maxActivePings;

    private bool isGameRunning;

    private bool isSelectorOpen;

    /// <summary>
    /// True from the start of a cooldown until the one-time reset in Tick.
    /// </summary>
    private bool isCoolingDown;

    /// <summary>
    /// Set by OpenPingSelector; it picks the raycast path on release and the selector scale in
    /// Tick.
    /// </summary>
    private bool isOutsideMinimap;

    private Action<Vector3, float> showSelector;

    private Action<Vector3> hideSelector;

    private Action<PingType, Vector3, string, float> showIndicator;

    private Action<Vector3, PingType, string, float> showPingAtLocation;

    private Action<bool> grayOutSelectors;

    private Action<float> setProgressBar;

    private Action<float, float> drawLine;

    private Action<string, PingType> showPingMessage;

    private Action<bool, PingType> selectPingType;

    private NetworkSender eventSender;

    private TargetRegistry targets;

    private NameIdRegistry playerNames;

    private ProgressNotifier cooldownNotifier;

    private TransformChangedNotifier mapTransformNotifier;

    private PingEventBus pingEvents;
}
