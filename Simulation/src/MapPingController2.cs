/// <summary>
/// Creates map pings from local input and from pings received through PingEvents. Pressing one of
/// three ping inputs records the ping type and mouse position. Releasing them all fires the ping,
/// either in the world through a camera ray or on the minimap by mapping the screen point between
/// the mapMin and mapMax bounds. A local ping spawns a prefab labelled with the player's name,
/// notifies Pings, plays the type's sound and sends a MapPingEvent. A received ping does the same
/// except for the network send.
/// </summary>
internal sealed class MapPingController2 : IDependencyAware, Svelto.ES.Legacy.IEngine {
    private Simulation.PingType inputPingType = Simulation.PingType.UNKNOWN;
    private UnityEngine.Vector3 pingScreenPosition;
    private UnityEngine.Transform mapMin;
    private UnityEngine.Transform mapMax;
    private bool isPingPending;
    /// <summary>
    /// Indexed by the integer value of the ping type; with three entries it covers only types whose
    /// value is 0, 1 or 2.
    /// </summary>
    private string[] pingSoundEvents = new string[3];
    private Simulation.IMiniMapViewComponent miniMapView;
    private IPingView2 pingSelector;
    private IPingPrefabProvider pingPrefabProvider;
    private IWeaponStats weaponStats;
    public MapPingController2() {
        pingSoundEvents[0] = ResourceStrings.Lookup(-700159016);
        pingSoundEvents[1] = ResourceStrings.Lookup(-700159169);
        pingSoundEvents[2] = ResourceStrings.Lookup(-700159213);
    }
    void IDependencyAware.OnDependenciesInjected() {
        MapBounds.AddListener(new System.Action<UnityEngine.Transform, UnityEngine.Transform>(OnMapBoundsChanged));
        // Handles pings from others with the same spawn, label, notify and sound steps as a local
        // ping, using the sender's name, and does not send them back out.
        PingEvents.AddPingListener(new System.Action<UnityEngine.Vector3, Simulation.PingType, int>((UnityEngine.Vector3 position, Simulation.PingType pingType, int playerId) => {
            UnityEngine.GameObject ping = ObjectFactory.Build(pingPrefabProvider.GetPingPrefabOfType(pingType).name);
            ping.transform.position = position;
            ping.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(PlayerNames.GetName(playerId));
            Pings.NotifyPing(ping, pingType, playerId);
            Fabric.EventManager.Instance.PostEvent(pingSoundEvents[(int)pingType], Fabric.EventAction.PlaySound);
        } ));
    }
    [Svelto.IoC.Inject]
    private TargetRegistry Targets { get; set; }
    [Svelto.IoC.Inject]
    private NameIdRegistry PlayerNames { get; set; }
    [Svelto.IoC.Inject]
    private TransformChangedNotifier MapBounds { get; set; }
    [Svelto.IoC.Inject]
    private GameObjectPool ObjectPool { get; set; }
    [Svelto.IoC.Inject]
    private Svelto.Factories.IGameObjectFactory ObjectFactory { get; set; }
    [Svelto.IoC.Inject]
    private PingBroadcaster Pings { get; set; }
    [Svelto.IoC.Inject]
    private NetworkSender Network { get; set; }
    [Svelto.IoC.Inject]
    private PingEventBus PingEvents { get; set; }
    public System.Type[] AcceptedComponents() {
        return new System.Type[]{typeof(Simulation.IMiniMapViewComponent), typeof(IInputCharacterRelay), typeof(IPingView2), typeof(IPingPrefabProvider), typeof(IWeaponStats)};
    }
    public void Add(Svelto.ES.Legacy.IComponent component) {
        // In this else-if chain, a component implementing several of these interfaces is handled
        // only by its first matching branch.
        if (component is IInputCharacterRelay) {
            (component as IInputCharacterRelay).AddCharacterInputListener(new System.Action<InputCharacterData>(OnCharacterInput));
        } else if (component is Simulation.IMiniMapViewComponent) {
            miniMapView = component as Simulation.IMiniMapViewComponent;
        } else if (component is IPingView2) {
            pingSelector = component as IPingView2;
        } else if (component is IPingPrefabProvider) {
            pingPrefabProvider = component as IPingPrefabProvider;
        } else if (component is IWeaponStats) {
            weaponStats = component as IWeaponStats;
        }
    }
    public void Remove(Svelto.ES.Legacy.IComponent component) {
        // Removal uses a new delegate, which equals the one added because both wrap the same
        // instance method.
        if (component is IInputCharacterRelay) {
            (component as IInputCharacterRelay).RemoveCharacterInputListener(new System.Action<InputCharacterData>(OnCharacterInput));
        } else if (component is Simulation.IMiniMapViewComponent) {
            miniMapView = null;
        } else if (component is IPingView2) {
            pingSelector = null;
        } else if (component is IPingPrefabProvider) {
            pingPrefabProvider = null;
        } else if (component is IWeaponStats) {
            weaponStats = null;
        }
    }
    private void OnCharacterInput(InputCharacterData input) {
        float dangerInput = input.data[16];
        float moveHereInput = input.data[17];
        float goingHereInput = input.data[18];
        // When several ping inputs are pressed at once the earlier branch wins: danger before
        // move-here before going-here.
        if (miniMapView.GetIsPingContextActive() && miniMapView.GetCanPing()) {
            if (dangerInput > 0f) {
                // Holding an input keeps the type and position from the first frame it was
                // pressed.
                if (!isPingPending) {
                    inputPingType = Simulation.PingType.DANGER;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (moveHereInput > 0f) {
                if (!isPingPending) {
                    inputPingType = Simulation.PingType.MOVE_HERE;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (goingHereInput > 0f) {
                if (!isPingPending) {
                    inputPingType = Simulation.PingType.GOING_HERE;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (isPingPending && weaponStats.GetSpreadAngle() <= 0f) {
                isPingPending = false;
                if (IsOutsideMiniMap(pingScreenPosition)) {
                    PingInWorld();
                } else {
                    PingOnMiniMap();
                }
            } else {
                // Reached with nothing pending or with a positive spread angle, so any recorded
                // ping is discarded.
                isPingPending = false;
            }
        } else if (isPingPending) {
            isPingPending = false;
        }
    }
    private void PingOnMiniMap() {
        CreateMiniMapPing();
    }
    private void CreateMiniMapPing() {
        float halfMapSize = miniMapView.GetScaledHalfMapSize();
        UnityEngine.Vector2 pixelOffset = miniMapView.GetPixelOffset();
        // Measures x from the right screen edge and y from the bottom, both shifted by the minimap
        // pixel offset; for example, screen width 1920, mouse x 1820 and no offset give 100.
        UnityEngine.Vector3 mapPosition = new UnityEngine.Vector3(UnityEngine.Screen.width - pingScreenPosition.x + pixelOffset.x, pingScreenPosition.y - pixelOffset.y, pingScreenPosition.z);
        // Normalised by the full map size; continuing the example with half size 100, x becomes
        // 0.5, and bounds of -50 to 50 make worldX 0.
        float normalizedX = mapPosition.x / (halfMapSize * 2f);
        float normalizedZ = mapPosition.y / (halfMapSize * 2f);
        UnityEngine.Vector3 minPosition = mapMin.position;
        UnityEngine.Vector3 maxPosition = mapMax.position;
        float worldX = (maxPosition.x - minPosition.x) * normalizedX + minPosition.x;
        float worldZ = (maxPosition.z - minPosition.z) * normalizedZ + minPosition.z;
        // A ray straight down from far above finds the ground height at that point; if it misses,
        // hit keeps its default value and the height is 0.
        UnityEngine.Ray ray = new UnityEngine.Ray(new UnityEngine.Vector3(worldX, 1e+06f, worldZ), UnityEngine.Vector3.down);
        int layerMask = 65536 + 131072;
        UnityEngine.RaycastHit hit;
        UnityEngine.Physics.Raycast(ray, out hit, 1e+06f, layerMask);
        UnityEngine.Vector3 worldPosition = new UnityEngine.Vector3(worldX, hit.point.y, worldZ);
        if (worldPosition.x < minPosition.x && worldPosition.x > maxPosition.x && worldPosition.z > minPosition.z && worldPosition.z < maxPosition.z) {
            // The selector's choice wins; UNKNOWN falls back to the type recorded when the input
            // was pressed.
            Simulation.PingType selectedType = pingSelector.GetSelectedPingType();
            if (selectedType == Simulation.PingType.UNKNOWN) {
                selectedType = inputPingType;
            }
            UnityEngine.GameObject ping = ObjectFactory.Build(pingPrefabProvider.GetPingPrefabOfType(selectedType).name);
            ping.transform.position = worldPosition;
            ping.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(PlayerNames.GetName(Targets.GetPlayerId()));
            Pings.NotifyPing(ping, selectedType, Targets.GetPlayerId());
            Fabric.EventManager.Instance.PostEvent(pingSoundEvents[(int)selectedType], Fabric.EventAction.PlaySound);
            // Only locally created pings are broadcast, with the player's id, group, type and
            // world position.
            Network.SendEvent(NetworkEvents.NetworkEvent.MapPingEvent, new MapPingEventArgs(Targets.GetPlayerId(), Targets.GetGroup(TargetType.Player, Targets.GetPlayerId()), selectedType, worldPosition));
        }
    }
    private void PingInWorld() {
        UnityEngine.RaycastHit hit;
        // Casts through the recorded screen point, not the current mouse position, up to 1000
        // units on the ping mask.
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(pingScreenPosition);
        if (UnityEngine.Physics.Raycast(ray, out hit, 1000f, PhysicsLayers.PingMask)) {
            // A hit on the excluded layer creates nothing and plays no sound; only a complete miss
            // plays the separate sound.
            if (hit.transform.gameObject.layer != PhysicsLayers.ExcludedPingLayer) {
                Simulation.PingType selectedType = pingSelector.GetSelectedPingType();
                if (selectedType == Simulation.PingType.UNKNOWN) {
                    selectedType = inputPingType;
                }
                UnityEngine.GameObject ping = ObjectFactory.Build(pingPrefabProvider.GetPingPrefabOfType(selectedType).name);
                ping.transform.position = hit.point;
                ping.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(PlayerNames.GetName(Targets.GetPlayerId()));
                Pings.NotifyPing(ping, selectedType, Targets.GetPlayerId());
                Fabric.EventManager.Instance.PostEvent(pingSoundEvents[(int)selectedType], Fabric.EventAction.PlaySound);
                Network.SendEvent(NetworkEvents.NetworkEvent.MapPingEvent, new MapPingEventArgs(Targets.GetPlayerId(), Targets.GetGroup(TargetType.Player, Targets.GetPlayerId()), selectedType, hit.point));
            }
        } else {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700159121), Fabric.EventAction.PlaySound);
        }
    }
    private bool IsOutsideMiniMap(UnityEngine.Vector3 screenPosition) {
        float halfMapSize = miniMapView.GetScaledHalfMapSize();
        UnityEngine.Vector2 pixelOffset = miniMapView.GetPixelOffset();
        UnityEngine.Vector3 mapPosition = new UnityEngine.Vector3(UnityEngine.Screen.width - screenPosition.x + pixelOffset.x, screenPosition.y - pixelOffset.y, screenPosition.z);
        // Only the upper limits are tested, so negative mapped coordinates count as inside; with
        // half size 100, a mapped x of 220 is outside.
        if (mapPosition.x > halfMapSize * 2f || mapPosition.y > halfMapSize * 2f) {
            return true;
        }
        return false;
    }
    private void OnMapBoundsChanged(UnityEngine.Transform min, UnityEngine.Transform max) {
        // CreateMiniMapPing reads these bounds, so they must be set before the first minimap ping.
        mapMin = min;
        mapMax = max;
    }
}
