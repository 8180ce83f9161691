/*
 * Spins the top transform faster as more enemy radars report this machine's owner, plays a sound
 * for the local player on the first one, and reports its jamming power to JammerManager. Start
 * resolves the machine id, owner id and team from the root object, then calls OnEnable itself.
 * Unity runs OnEnable before Start, and _initialized makes that early call do nothing until the
 * ids exist.
 */
using Fabric;
using Svelto.IoC;
using UnityEngine;

public class CubeRadarJammer : MonoBehaviour, ILevelUpReceiver
{
    private const int MAX_RADAR_JAMMING = 10;
    public Transform top;
    private int _radarCount;
    public float power = 2;
    private float _currentRotationSpeed;
    private float _stepSpeed;
    public float minSpeed = 180;
    public float maxSpeed = 1080;
    private int _ownerId;
    private int _machineId;
    private float _power;
    private bool _isOnMyTeam;
    private bool _initialized;

    [Inject]
    internal BoardService machineRootContainer
    {
        private get;
        set;
    }

    [Inject]
    internal TargetRegistry playerTeamsContainer
    {
        private get;
        set;
    }

    [Inject]
    internal TargetHierarchyMap playerMachinesContainer
    {
        private get;
        set;
    }

    [Inject]
    internal JammerManager manager
    {
        private get;
        set;
    }

    [Inject]
    internal CubeEnemyRadarNotifier radarMediator
    {
        private get;
        set;
    }

    private void HandleOnRangeEnter(int ownerId, CubeEnemyRadar enemy)
    {
        if (ownerId == _ownerId)
        {
            _radarCount++;
            // The sound plays only on the step from zero to one radar, and only when the owner is
            // the local player.
            if (_radarCount == 1 && playerTeamsContainer.IsPlayer(TargetType.Player, ownerId))
            {
                EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110728), EventAction.PlaySound, null, gameObject);
            }
            ComputeCurrentSpeed();
        }
    }

    private void HandleOnRangeExit(int ownerId, CubeEnemyRadar enemy)
    {
        if (ownerId == _ownerId)
        {
            _radarCount--;
            ComputeCurrentSpeed();
        }
    }

    private void Start()
    {
        _power = power;
        _currentRotationSpeed = 0;
        // Spreads ten speed levels evenly from minSpeed to maxSpeed: with 180 and 1080 each step
        // is 100.
        _stepSpeed = (maxSpeed - minSpeed) / 9;

        var root = GameObjectUtils.GetRootObject(transform);

        _machineId = machineRootContainer.GetMachineId(TargetType.Player, root);
        _ownerId = playerMachinesContainer.GetValue(TargetType.Player, _machineId);
        _isOnMyTeam = playerTeamsContainer.IsSameGroupAsPlayer(TargetType.Player, _ownerId);

        _initialized = true;
        OnEnable();
    }

    public void LevelUp(OverclockerLevelData overclockerLevel)
    {
        var oldPower = _power;
        // Power is recomputed from the base, not the previous level. Only increases are passed to
        // the manager; a decrease changes GetPower alone.
        _power = power * overclockerLevel.jammerPower;
        var diffPower = _power - oldPower;
        if (diffPower > 0)
        {
            manager.AddPower(_machineId, diffPower);
        }
    }

    private void Update()
    {
        // Spins about the world vertical axis in degrees per second, whatever the machine's tilt.
        top.Rotate(-Vector3.up * _currentRotationSpeed * Time.deltaTime, Space.World);
    }

    public float GetPower()
    {
        return _power;
    }

    private void ComputeCurrentSpeed()
    {
        int radarCount = Mathf.Min(_radarCount, MAX_RADAR_JAMMING);
        // For example, 3 radars give 180 + 100 * 2 = 380, and 15 radars are capped at 10, giving
        // 1080. Zero or fewer radars stop the spin.
        _currentRotationSpeed = _radarCount > 0 ? minSpeed + _stepSpeed * (radarCount - 1) : 0;
    }

    void OnDisable()
    {
        if (_initialized)
        {
            // Unhooks the handlers so no enter or exit counting happens while disabled;
            // _radarCount keeps its value.
            manager.RemoveJammer(_ownerId, _machineId, _isOnMyTeam, this);
            radarMediator.RemoveEnemyRemovedListener(HandleOnRangeEnter);
            radarMediator.RemoveEnemyUpdatedListener(HandleOnRangeExit);
        }
    }

    private void OnEnable()
    {
        if (_initialized)
        {
            manager.AddJammer(_ownerId, _machineId, this);
            radarMediator.AddEnemyRemovedListener(HandleOnRangeEnter);
            radarMediator.AddEnemyUpdatedListener(HandleOnRangeExit);
        }
    }
}
