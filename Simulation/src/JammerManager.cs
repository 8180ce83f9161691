/*
 * Client-side engines, injectable commands and helpers, wired together by Svelto's [Inject]
 * properties and dependency callbacks. Pings from the PingBroadcaster go into a fixed ring of
 * indicators, and each tick either places every indicator on the screen edge or hides it. Jammer
 * add and remove calls, plus radar-power events, keep one RadarState per target; each tick turns
 * that state into on/off suppression of the target on the minimap. Commands follow the
 * Inject-then-Execute pattern. Analytics calls do nothing until SetBuild has run. MapPingEventArgs
 * defines a fixed binary layout for map pings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class FusionTowerDamageCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
    DamageData value;
    NetworkSender _networkService;
    TimedEffectScheduler _towerService;

    [Inject]
    public NetworkSender NetworkService
    {
        private get { return _networkService; }
        set { _networkService = value; }
    }

    [Inject]
    public TimedEffectScheduler TowerService
    {
        private get { return _towerService; }
        set { _towerService = value; }
    }

    /// <summary>
    /// The cast uses as, so any value that is not DamageData becomes null and is passed on to both
    /// services.
    /// </summary>
    public ICommand Inject(object value)
    {
        this.value = value as DamageData;
        return this;
    }

    public void Execute()
    {
        // The effect is scheduled locally before the fire event is sent to the network.
        this.TowerService.ScheduleEffect(value, TargetType.FusionTower);
        this.NetworkService.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtTower, value);
    }
}
/// <summary>
/// Keeps one on-screen indicator per recent ping from other players, with as many slots as the
/// weapon stats' GetMaxAmmo. When the slots are full, the oldest indicator is replaced. Add must
/// receive an IWeaponStats before any ping or Tick, because that is where the arrays are allocated.
/// </summary>
internal sealed class PingIndicatorEngine : IDependencyAware, IEngine, ITickable
{
    GameObject[] _playersData;
    PingBroadcaster _pingBroadcaster;
    IGameObjectFactory _goFactory;
    TargetRegistry _targetRegistry;

    IWeaponStats _broadcaster;

    /// <summary>
    /// These three arrays run in parallel, indexed by slot: the ping type, the indicator object and
    /// the pinged GameObject.
    /// </summary>
    Simulation.PingType[] _pingType;
    GameObject[] _indicators;
    /// <summary>
    /// The next slot to write; it wraps to 0 at GetMaxAmmo, which makes the arrays a ring buffer.
    /// </summary>
    int _currentIndicator;

    [Inject]
    PingBroadcaster pingBroadcaster
    {
        get { return _pingBroadcaster; }
        set { _pingBroadcaster = value; }
    }

    [Inject]
    IGameObjectFactory goFactory
    {
        get { return _goFactory; }
        set { _goFactory = value; }
    }

    [Inject]
    TargetRegistry targetRegistry
    {
        get { return _targetRegistry; }
        set { _targetRegistry = value; }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        pingBroadcaster.AddPingListener(delegate(GameObject outGameObject, Simulation.PingType pingType, int ownerID)
                                 {
                                     // Pings from the local player are ignored, so the player
                                     // never gets an indicator for their own ping.
                                     if (_broadcaster != null && ownerID != targetRegistry.GetPlayerId())
                                     {
                                         GameObject indicator = goFactory.Build(ResourceStrings.Lookup(-700083391));            

                                         // Each ping type has its own child under the indicator,
                                         // selected by the enum's integer value. Tick later
                                         // rotates the arrow of this same child.
                                         indicator.transform.GetChild((int)pingType).gameObject.SetActive(true);
                                         // The indicator starts hidden; Tick shows it only when
                                         // the target is outside the camera's view.
                                         indicator.SetActive(false);

                                         // When the slot is still in use, the oldest indicator is
                                         // released from the broadcaster and destroyed before it
                                         // is overwritten.
                                         if (_indicators[_currentIndicator] != null)
                                         {
                                             _broadcaster.ResetTarget(_indicators[_currentIndicator]);
                                             UnityEngine.Object.Destroy(_indicators[_currentIndicator]);
                                             _playersData[_currentIndicator] = null;
                                         }

                                         _indicators[_currentIndicator] = indicator;
                                         _playersData[_currentIndicator] = outGameObject;
                                         _pingType[_currentIndicator] = pingType;

                                         _broadcaster.SetSpreadForTarget(_indicators[_currentIndicator], Time.time);

                                         _currentIndicator++;

                                         if (_currentIndicator == _broadcaster.GetMaxAmmo())
                                             _currentIndicator = 0;
                                     }
                                 });
    }

    public Type[] AcceptedComponents()
    {
        return new[] { typeof(IWeaponStats), typeof(IRadiusProvider) };
    }

    public void Add(IComponent component)
    {
        if (component is IWeaponStats)
        {
            _broadcaster = component as IWeaponStats;

            // The arrays are rebuilt from scratch, so any indicators already live are dropped from
            // tracking.
            _indicators =    new GameObject[_broadcaster.GetMaxAmmo()];
            _playersData = new GameObject[_broadcaster.GetMaxAmmo()];
            _pingType = new Simulation.PingType[_broadcaster.GetMaxAmmo()];
        }
    }

    public void Remove(IComponent component)
    {
        if(component is IWeaponStats)
            _broadcaster = null;
    }

    public void Tick(float deltaSec)
    {
        // Slots that are empty, or whose pinged object has been destroyed, are skipped. Their
        // indicators stay as they were.
        for (int i = 0; i < _indicators.Length; i++)
        {
            if (_indicators[i] != null && _playersData[i] != null)
            {
                Camera camera            = Camera.main;
                Vector3 screenPos         = _playersData[i].transform.position - camera.transform.position; //position to center of camera
                // The offset is moved into camera-local space, so +z is forward, +x is right and
                // +y is up on screen.
                screenPos                 = camera.transform.InverseTransformDirection(screenPos); 

                Vector3 screenPosXZ        = Vector3.right * screenPos.x + Vector3.up * 0 + Vector3.forward * screenPos.z; //xz position only
                Vector3 screenPosYZ        = Vector3.right * 0 + Vector3.up * screenPos.y + Vector3.forward * screenPos.z; //yz position only
                Vector3 screenPosXY        = new Vector3(screenPos.x, screenPos.y, 0);

                float vFOVRads     = camera.fieldOfView * Mathf.Deg2Rad; //the 3d camera or vertical field of view
                // The horizontal FOV comes from the vertical FOV and the aspect ratio. Example:
                // 60° vertical at 16:9 gives 2·atan(tan 30°·1.778) ≈ 91.5°.
                float hFOVRads     = 2 * Mathf.Atan(Mathf.Tan(vFOVRads / 2) * camera.aspect); // the 2d camera or horizontal field of view in radians
                float hFOVAngle    = Mathf.Rad2Deg * hFOVRads; // the 2d camera or horizontal field of view

                var angleXZ = Vector3.Angle(Vector3.forward, screenPosXZ );
                var angleYZ = Vector3.Angle(Vector3.forward, screenPosYZ);

                // The indicator shows when the target is past half the horizontal FOV in the XZ
                // plane, or past half the vertical FOV in the YZ plane.
                if (angleXZ > hFOVAngle / 2 || angleYZ > camera.fieldOfView / 2)
                {
                    _indicators[i].SetActive(true);

                    // The angle from screen-up runs from 0 to 180. When the horizontal angle is
                    // larger, that is used instead, which covers targets behind the camera.
                    float angle  = Vector3.Angle(Vector3.up, screenPosXY);
                    float dot    = Vector3.Dot(Vector3.right, screenPosXY);

                    if (angleXZ > angle)
                        angle = angleXZ;

                    // A target on the right side gets a negative angle, because a positive Z
                    // rotation turns counterclockwise.
                    if (dot > 0)
                        angle = -angle;

                    float angleX = angle;
                    float maxMag = 1.3f;

                    Vector3 indicatorPos     = Vector3.zero;

                    if (maxMag <= 1)
                    {
                        indicatorPos =  Vector3.zero + Quaternion.Euler(0, 0, angle) * (Vector3.up * (Screen.height / 2) * maxMag);
                    }
                    else
                    {
                        // Angles past 90° are folded back so the cosine stays positive; for
                        // example, 120° becomes 60°.
                        if (Mathf.Abs(angleX) > 90)
                            angleX = 90 - (Mathf.Abs(angle) - 90);

                        // This is the distance from the center to the screen edge along the angle,
                        // capped at 1.3 half-heights. Example: a height of 1080 gives a half of
                        // 540; at 60° that is 540/0.5 = 1080, capped to 702.
                        float distFromSide = Screen.height / 2 / Mathf.Cos(Mathf.Deg2Rad * Mathf.Abs(angleX));

                        if (distFromSide > (Screen.height / 2) * maxMag)
                            distFromSide = (Screen.height / 2) * maxMag;

                        // Pulling the radius in by 22 keeps the indicator inside the edge. The
                        // position is local, with the screen center at zero.
                        indicatorPos =  Vector3.zero + Quaternion.Euler(0, 0, angle) * (Vector3.up * (distFromSide - 22));
                    }

                    // Child 2 of the active ping-type child is rotated so that it points along the
                    // angle toward the target.
                    _indicators[i].transform.GetChild((int)_pingType[i]).GetChild(2).localRotation = Quaternion.Euler(0, 0, -(180 - angle));

                    _indicators[i].transform.localPosition  = indicatorPos;
                }
                else
                {
                    _indicators[i].SetActive(false);
                }
            }
        }
    }
}
/// <summary>
/// Relays character input to every registered listener. Adding and removing listeners lock on the
/// instance.
/// </summary>
internal sealed class CharacterInputComponent2 : InputComponentBase, IInputCharacterRelay, IInputComponent
{
    Action<InputCharacterData> _onCharacterInput;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCharacterInputListener(Action<InputCharacterData> listener)
    {
        _onCharacterInput += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCharacterInputListener(Action<InputCharacterData> listener)
    {
        _onCharacterInput -= listener;
    }

    public void HandleCharacterInput(InputCharacterData data)
    {
        Action<InputCharacterData> handler = _onCharacterInput;
        if (handler != null)
            handler(data);
    }
}
/// <summary>
/// Maps each network event to a multicast handler. Adding again for the same event chains the new
/// handler after the existing ones.
/// </summary>
internal sealed class NetworkEventDispatcher5
{
    Dictionary<NetworkEvents.NetworkEvent, EventHandler> _handlers = new Dictionary<NetworkEvents.NetworkEvent, EventHandler>();

    public void AddListener(NetworkEvents.NetworkEvent networkEvent, EventHandler handler)
    {
        if (_handlers.ContainsKey(networkEvent))
            _handlers[networkEvent] += handler;
        else
            _handlers.Add(networkEvent, handler);
    }

    public void Raise(NetworkEvents.NetworkEvent networkEvent, EventArgs args)
    {
        // Every raise is logged, including events that have no listener. Those are only logged.
        EdsConsole.Print(ResourceStrings.Lookup(-700112485) + networkEvent);

        EventHandler handler;
        if (_handlers.TryGetValue(networkEvent, out handler))
            handler(null, args);
    }

    public void Raise(NetworkEvents.NetworkEvent networkEvent)
    {
        Raise(networkEvent, EventArgs.Empty);
    }
}
internal sealed class CorePickupHandler : IInjectableCommand<object>
{
    CodeMessage value;
    GameEventHub _service;

    [Inject]
    public GameEventHub Service
    {
        private get { return _service; }
        set { _service = value; }
    }

    /// <summary>
    /// Inject must run before Execute, because Execute reads the stored message's Code.
    /// </summary>
    public ICommand Inject(object value)
    {
        this.value = value as CodeMessage;
        return this;
    }

    public void Execute()
    {
        Service.RaiseIndex(value.Code);
    }
}
internal sealed class MapPingEventArgs : BinaryPayload2
{
    public int owner;
    public int target;
    public Simulation.PingType pingType;
    public Vector3 position;

    public MapPingEventArgs(int owner, int target, Simulation.PingType pingType, Vector3 position)
    {
        this.owner = owner;
        this.target = target;
        this.pingType = pingType;
        this.position = position;
    }

    public MapPingEventArgs(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// The layout is three 4-byte ints (owner, target, ping type), then x, y and z as 8-byte
    /// doubles: 36 bytes, with no length prefixes. BitConverter uses the machine's byte order, so
    /// both sides must share it.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(BitConverter.GetBytes(owner));
                writer.Write(BitConverter.GetBytes(target));
                writer.Write(BitConverter.GetBytes((int)pingType));
                writer.Write(BitConverter.GetBytes((double)position.x));
                writer.Write(BitConverter.GetBytes((double)position.y));
                writer.Write(BitConverter.GetBytes((double)position.z));
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// Reads fields in the same order and sizes that Serialize writes; the doubles are narrowed
    /// back to floats.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                owner = BitConverter.ToInt32(reader.ReadBytes(4), 0);
                target = BitConverter.ToInt32(reader.ReadBytes(4), 0);
                pingType = (Simulation.PingType)BitConverter.ToInt32(reader.ReadBytes(4), 0);
                double x = BitConverter.ToDouble(reader.ReadBytes(8), 0);
                double y = BitConverter.ToDouble(reader.ReadBytes(8), 0);
                double z = BitConverter.ToDouble(reader.ReadBytes(8), 0);
                position = new Vector3((float)x, (float)y, (float)z);
            }
        }
    }
}
internal sealed class GameStateCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
    TargetRegistry _gameState;
    TargetHierarchyMap _camera;
    TargetRegistry2 _timer;
    PendingQueues _sound;

    [Inject]
    public TargetRegistry GameState
    {
        private get { return _gameState; }
        set { _gameState = value; }
    }

    [Inject]
    public TargetHierarchyMap Camera
    {
        private get { return _camera; }
        set { _camera = value; }
    }

    [Inject]
    public TargetRegistry2 Timer
    {
        private get { return _timer; }
        set { _timer = value; }
    }

    [Inject]
    public PendingQueues Sound
    {
        private get { return _sound; }
        set { _sound = value; }
    }

    public ICommand Inject(object value)
    {
        return this;
    }

    public void Execute()
    {
    }
}
internal sealed class TowerNetworkCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
    BinaryPayload2 value;
    EventBus _network;

    [Inject]
    internal EventBus Network
    {
        private get { return _network; }
        set { _network = value; }
    }

    public ICommand Inject(object value)
    {
        // The cast uses as; a value that is not a BinaryPayload2 leaves value null.
        this.value = value as BinaryPayload2;
        return this;
    }

    public void Execute()
    {
        Network.Publish(value.Value, 8);
    }
}
/// <summary>
/// Computes a wheel collider's extent and its offset from the cube above it in the hierarchy. The
/// anchor position holds the extent, and the target position holds the offset.
/// </summary>
internal sealed class ColliderBounds3 : IViewPositions
{
    Vector3 _anchorPosition;
    Vector3 _targetPosition;

    public ColliderBounds3(Collider collider)
    {
        // The collider is used as a WheelCollider; its radius and center drive both results.
        WheelCollider wheel = collider as WheelCollider;
        Transform colliderTransform = collider.GetComponent<Transform>();
        Transform cubeTransform = GameObjectUtils.GetCubeTransformInParents(colliderTransform);
        Vector3 scale = colliderTransform.lossyScale;

        Vector3 size = Vector3.zero;
        // The extent is thin along the axle and 95% of the diameter on the other axes. Example:
        // radius 0.5 at scale 1 gives (0.0075, 0.95, 0.95).
        size.x = 0.01f * scale.x * 0.75f;
        size.y = 2f * wheel.radius * scale.y * 0.95f;
        size.z = 2f * wheel.radius * scale.z * 0.95f;
        // After rotation some components can be negative; taking absolute values turns the rotated
        // size into a positive extent along the world axes.
        size = colliderTransform.rotation * size;

        for (int i = 0; i < 3; i++)
            size[i] = Mathf.Abs(size[i]);

        SetAnchorPosition(size);
        // The wheel's center is rotated into world orientation and added to the collider's offset
        // from the cube transform.
        SetTargetPosition(colliderTransform.position - cubeTransform.position + colliderTransform.rotation * wheel.center);
    }

    public Vector3 GetAnchorPosition()
    {
        return _anchorPosition;
    }

    void SetAnchorPosition(Vector3 value)
    {
        _anchorPosition = value;
    }

    public Vector3 GetTargetPosition()
    {
        return _targetPosition;
    }

    void SetTargetPosition(Vector3 value)
    {
        _targetPosition = value;
    }
}
/// <summary>
/// Raises indexed slot events to listeners. Each raise checks for null, so raising with no
/// listeners does nothing.
/// </summary>
internal sealed class RadarEventSource : RadarEventBase, IIndexedEventSource
{
    Action<int> _onSlot;
    Action<int, uint> _onSlotValue;
    Action<int> _onSlotCleared;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSlotListener(Action<int> listener)
    {
        _onSlot += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSlotListener(Action<int> listener)
    {
        _onSlot -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSlotValueListener(Action<int, uint> listener)
    {
        _onSlotValue += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSlotValueListener(Action<int, uint> listener)
    {
        _onSlotValue -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSlotClearedListener(Action<int> listener)
    {
        _onSlotCleared += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSlotClearedListener(Action<int> listener)
    {
        _onSlotCleared -= listener;
    }

    public void SelectSlot(int slot)
    {
        if (_onSlot != null)
            _onSlot(slot);
    }

    public void SetSlotValue(int slot, uint value)
    {
        if (_onSlotValue != null)
            _onSlotValue(slot, value);
    }

    public void ClearSlot(int slot)
    {
        if (_onSlotCleared != null)
            _onSlotCleared(slot);
    }
}
/// <summary>
/// Tracks jammer power and radar power per target and turns them into a blink cycle. While a target
/// blinks, it is suppressed on the minimap; its state is removed when its last jammer goes.
/// </summary>
internal sealed class JammerManager : IDependencyAware, IWaitForFrameworkDestruction, ITickable
{
    TargetRegistry _timer;
    MachineBuilder3 _frames;
    MinimapEngine _indicators;
    CubeEnemyRadarNotifier _events;
    TargetHierarchyMap _targets;
    Dictionary<int, RadarState> _radarStates = new Dictionary<int, RadarState>();

    void IDependencyAware.OnDependenciesInjected()
    {
        // These subscriptions are removed again in OnFrameworkDestroyed, so the two methods must
        // stay paired.
        Events.AddEnemyRemovedListener(OnRadarPowerAdded);
        Events.AddEnemyUpdatedListener(OnRadarPowerRemoved);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Events.RemoveEnemyRemovedListener(OnRadarPowerAdded);
        Events.RemoveEnemyUpdatedListener(OnRadarPowerRemoved);
    }

    [Inject]
    internal TargetRegistry Timer
    {
        private get { return _timer; }
        set { _timer = value; }
    }

    [Inject]
    internal MachineBuilder3 Frames
    {
        private get { return _frames; }
        set { _frames = value; }
    }

    [Inject]
    internal MinimapEngine Indicators
    {
        private get { return _indicators; }
        set { _indicators = value; }
    }

    [Inject]
    internal CubeEnemyRadarNotifier Events
    {
        private get { return _events; }
        set { _events = value; }
    }

    [Inject]
    internal TargetHierarchyMap Targets
    {
        private get { return _targets; }
        set { _targets = value; }
    }

    void OnRadarPowerAdded(int machineId, CubeEnemyRadar radar)
    {
        // The machine is resolved to a player ID, and the change applies only when that ID already
        // has jammer state.
        int playerId = Targets.GetStored(TargetType.Player, machineId);

        if (_radarStates.ContainsKey(playerId))
        {
            RadarState state = _radarStates[playerId];
            state.radarPower += radar.GetPower();
            UpdateTimings(state);
        }
    }

    void OnRadarPowerRemoved(int machineId, CubeEnemyRadar radar)
    {
        int playerId = Targets.GetStored(TargetType.Player, machineId);

        if (_radarStates.ContainsKey(playerId))
        {
            RadarState state = _radarStates[playerId];
            state.radarPower -= radar.GetPower();
            UpdateTimings(state);
        }
    }

    public void AddJammer(int ownerId, int targetId, CubeRadarJammer jammer)
    {
        // A jammer counts when its owner is outside the local player's group, or is the local
        // player.
        if (!Timer.IsSameGroupAsPlayer(TargetType.Player, ownerId) || Timer.IsPlayer(TargetType.Player, ownerId))
        {
            if (_radarStates.ContainsKey(targetId))
            {
                RadarState state = _radarStates[targetId];
                state.jammerCount++;
                state.jammerPower += jammer.GetPower();
                UpdateTimings(state);
            }
            else
            {
                // The first jammer on a target creates its state. The timings are computed before
                // the state is stored.
                RadarState state = new RadarState();
                state.targetId = targetId;
                state.jammerPower = jammer.GetPower();
                state.jammerCount = 1;
                UpdateTimings(state);
                _radarStates.Add(targetId, state);
            }
        }
    }

    /// <summary>
    /// Jammer power is capped at 54 and radar power at 108. The difference sets the cycle length
    /// and what share of it is on. Examples: jammer 54 and radar 0 give a 20.5 s cycle that is all
    /// on; equal powers give 3.5 s with 2.975 s on; jammer 0 and radar 54 give 20.5 s with about
    /// 3.1 s on.
    /// </summary>
    void UpdateTimings(RadarState state)
    {
        float jammerPower = Mathf.Min(54f, state.jammerPower);
        float radarPower = Mathf.Min(108f, state.radarPower);
        float difference = jammerPower - radarPower;
        float cycleDuration = Mathf.Abs(difference) / 54f * 17f + 3.5f;
        float offset = difference * 0.15f / 54f;
        float ratio = 0f;

        // A zero or positive difference starts from 85% on, and a negative one from 30%. The
        // offset shifts this by up to ±0.15 per 54 power.
        if (offset >= 0f)
            ratio = 0.85f + offset;
        else
            ratio = 0.3f + offset;

        state.onDuration = cycleDuration * ratio;
        state.offDuration = cycleDuration * (1f - ratio);
    }

    public void RemoveJammer(int ownerId, int targetId, bool isAlly, CubeRadarJammer jammer)
    {
        // This uses the same ownership rule as AddJammer, with the caller supplying the ally flag.
        if (!isAlly || Timer.IsPlayer(TargetType.Player, ownerId))
        {
            if (_radarStates.ContainsKey(targetId))
            {
                RadarState state = _radarStates[targetId];
                state.jammerCount--;
                state.jammerPower -= jammer.GetPower();

                // When the last jammer is removed, the target is unsuppressed, so it does not stay
                // hidden on the minimap.
                if (state.jammerCount == 0)
                {
                    _radarStates.Remove(targetId);
                    Indicators.SetPlayerSuppressed(targetId, false);
                }
                else
                {
                    UpdateTimings(state);
                }
            }
        }
    }

    void UpdateBlink(RadarState state)
    {
        // Time is taken from Time.deltaTime, and the timer resets at each switch, so the on and
        // off phases alternate.
        state.elapsed += Time.deltaTime;

        if (state.isBlinking && state.elapsed > state.onDuration)
        {
            state.isBlinking = false;
            Indicators.SetPlayerSuppressed(state.targetId, false);
            state.elapsed = 0f;
        }
        else if (!state.isBlinking && state.elapsed > state.offDuration)
        {
            state.isBlinking = true;
            Indicators.SetPlayerSuppressed(state.targetId, true);
            state.elapsed = 0f;
        }
    }

    internal void AddPower(int targetId, float power)
    {
        RadarState state;
        // Only jammer power is changed here; the timings stay as they were until the next
        // UpdateTimings call.
        if (_radarStates.TryGetValue(targetId, out state))
            state.jammerPower += power;
    }

    public void Tick(float deltaSec)
    {
        // UpdateBlink never adds or removes entries, so the dictionary can be enumerated while its
        // states change.
        foreach (KeyValuePair<int, RadarState> pair in _radarStates)
            UpdateBlink(pair.Value);
    }

    public bool IsBlinking(int targetId)
    {
        if (_radarStates.ContainsKey(targetId))
            return _radarStates[targetId].isBlinking;

        return false;
    }

    /// <summary>
    /// A class rather than a struct, so changes made through a dictionary lookup persist without
    /// writing the entry back.
    /// </summary>
    sealed class RadarState
    {
        public int targetId;
        public int jammerCount;
        public float onDuration;
        public float offDuration;
        public bool isBlinking;
        public float elapsed;
        public float jammerPower;
        public float radarPower;
    }
}
