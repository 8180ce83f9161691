/*
 * Runs only on the local player's machine. It checks from time to time whether any enemy radar
 * known to CubeRadarTracker is within range, plays a sound when reception begins and spins
 * innerSphere while receiving. Start destroys the component on other players' machines. The static
 * _startFrame gives each receiver a different starting counter, so their scans fall on different
 * frames.
 */
using Fabric;
using Svelto.IoC;
using UnityEngine;

public sealed class CubeRadarReceiver : MonoBehaviour, ILevelUpReceiver
{
    private const int CHECK_FOR_NEW_TARGET_EVERY_X_FRAMES = 30;
    public float range;
    public float rotatingSpeed = 180;
    public Transform innerSphere;
    private bool _initialized;
    private int _lastTargetCheck;
    /// <summary>
    /// Shared by all receivers and never reset. The third receiver to start begins at 2, and one
    /// started after the thirty-first checks on its first Update.
    /// </summary>
    private static int _startFrame = 0;
    private float _range;
    private bool _isMe;
    private bool _isReceiving;
    private Vector3 _rotationVector;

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
    internal CubeRadarTracker manager
    {
        private get;
        set;
    }

    private void Start()
    {
        _lastTargetCheck = _startFrame;
        _startFrame++;
        _range = range;

        var root = GameObjectUtils.GetRootObject(transform);

        var machineId = machineRootContainer.GetMachineId(TargetType.Player, root);
        var ownerId = playerMachinesContainer.GetValue(TargetType.Player, machineId);
        _isMe = playerTeamsContainer.IsPlayer(TargetType.Player, ownerId);
        _rotationVector = new Vector3(0f, -rotatingSpeed, 0f);

        if (_isMe)
        {
            manager.RegisterReceiver(this);
        }
        else
        {
            // _isMe stays false here, so OnEnable and OnDisable never touch the manager for this
            // destroyed component.
            Destroy(this);
        }
        _initialized = true;
    }

    public void LevelUp(OverclockerLevelData overclockerLevel)
    {
        // Scaled from the Inspector range each time, so levels don't compound.
        _range = overclockerLevel.receiverRange * range;
    }

    private void Update()
    {
        SetIsReceiving();

        Rotate();
    }

    public float GetRange()
    {
        return _range;
    }

    private void SetIsReceiving()
    {
        // After a reset the counter counts 0 up to 31, so a scan runs every 32nd frame.
        if (_lastTargetCheck > CHECK_FOR_NEW_TARGET_EVERY_X_FRAMES)
        {
            var radars = manager.GetEnemies();

            for (int i = 0; i < radars.Count; i++)
            {
                float diff = (transform.position - radars[i].vertTrans.position).sqrMagnitude;
                // Compares squared distances to avoid a square root; a range of 50 is tested
                // against 2500.
                bool isInRadarRange = diff < _range * _range;
                if (isInRadarRange)
                {
                    Enable(true);
                    // Returning here skips the reset, so while a radar stays in range the scan
                    // repeats every frame.
                    return;
                }
            }
            _lastTargetCheck = 0;
            Enable(false);
        }
        else
        {
            _lastTargetCheck++;
        }
    }

    private void Enable(bool value)
    {
        // The sound plays only when reception turns from off to on.
        if (_isReceiving != value)
        {
            if (value){
                EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110767), EventAction.PlaySound, null, gameObject);
            }
        }
        _isReceiving = value;
    }

    private void Rotate()
    {
        if (_isReceiving)
        {
            innerSphere.Rotate(_rotationVector * Time.deltaTime, Space.World);
        }
    }

    private void OnEnable()
    {
        if (_initialized && _isMe)
        {
            manager.RegisterReceiver(this);
        }
    }

    private void OnDisable()
    {
        if (_initialized && _isMe)
        {
            manager.UnregisterReceiver(this);
        }
    }
}
