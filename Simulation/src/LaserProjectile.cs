/*
 * Moves a pooled laser shot along a straight line from its start point and checks each frame for a
 * hit along that line. SetProjectileParamaters must run before the first Update, because it caches
 * the transform and the registries, builds the raycast settings and stamps the start time. Update
 * ends the shot once it is out of range or over time. Otherwise CheckForCollision casts rays that
 * bracket the current frame and moves the shot only if nothing was hit. Any hit, or running out of
 * range or time, goes through DisableProjectile, which deactivates the object and removes this
 * component.
 */
using Simulation;
using UnityEngine;

public sealed class LaserProjectile : 
    MonoBehaviour
{
    /// <summary>
    /// Seconds after launch during which the hit ray starts at the shot's current position rather
    /// than a frame behind it.
    /// </summary>
    private const float TIME_TO_CLEAR_OWN_BLOCKS = 0.05f;

    private Vector3 _startDirection;
    private Vector3 _startPosition;
    private Vector3 _startVelocity;
    private float _speed;
    private float _maxRange;
    private float _maxTime;
    private float _startTime;
    private int _ownerId;
    private int _ownerTeam;

    private bool _reportDamage;

    private TargetRegistry _playerTeamsContainer;
    private BoardService _machineRootContainer;
    private TargetHierarchyMap _playerMachinesContainer;
    private RigidbodyRegistry _rigidbodyContainer;
    private LaserWeaponShootingNode _shootingNode;

    private Transform T;

    private ShotRaycaster.ShotContext _raycastParameters;

    public float projectileLength = 1f;

    internal void SetProjectileParamaters(
        Vector3 direction, 
        Vector3 startPosition,
        float speed, 
        float damage, 
        float maxRange, 
        float maxTime,
        int ownerId,
        bool hasMuzzle,
        bool considerShieldsBlocked,
        LaserWeaponShootingNode shootingNode,
        BoardService machineRootContainer,
        TargetRegistry playerTeamsContainer, 
        TargetHierarchyMap playerMachinesContainer,
        TargetViewRegistry raycastEntityType,
        RigidbodyRegistry rigidbodyContainer)
    {
        this._startDirection = direction;
        this._startPosition = startPosition;
        // The incoming speed is scaled down by 100, so 5000 becomes 50 units per second; the
        // position is later found as velocity times elapsed seconds.
        this._speed = speed * 0.01f;
        this._maxRange = maxRange;
        this._maxTime = maxTime;

        this._startVelocity = this._startDirection * this._speed;

        this._startTime = Time.time;

        T = transform;
        T.position = _startPosition;
        // The up vector is perpendicular to both the flight direction and whatever right axis the
        // reused transform still has, so LookRotation gets an up that is not parallel to the
        // forward direction.
        Vector3 mNormal = Vector3.Cross(direction, T.right);
        T.rotation = Quaternion.LookRotation(direction, mNormal);

        // Set when the owner is a player target or when shield blocking is considered.
        this._reportDamage = playerTeamsContainer.IsPlayer(TargetType.Player, ownerId) || considerShieldsBlocked;

        this._raycastParameters = new ShotRaycaster.ShotContext {
            linking = machineRootContainer,
            players = playerTeamsContainer,
            playerMachineIdProvider = playerMachinesContainer,
            machineIdLookup = raycastEntityType,
			enemyShieldTag = hasMuzzle ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag,
            machineId = ownerId,
            ignoreSelf = considerShieldsBlocked,
        };

        _ownerId = ownerId;
        _ownerTeam = playerTeamsContainer.GetGroup(TargetType.Player, _ownerId);

        _playerTeamsContainer = playerTeamsContainer;
        _machineRootContainer = machineRootContainer;
        _playerMachinesContainer = playerMachinesContainer;
        _rigidbodyContainer = rigidbodyContainer;

        _shootingNode = shootingNode;
    }

    /// <summary>
    /// The position is recomputed from the start time each frame rather than added to, so
    /// frame-time jitter does not build up as drift.
    /// </summary>
    void Update()
    {
        // Range is the straight-line distance from the launch point, and the shot moves only in a
        // straight line.
        float range = Vector3.Distance(_startPosition, T.position);
        float time = Time.time - _startTime;
        if (range > _maxRange || time > _maxTime)
        {
            DisableProjectile();
            return;
        }
        if (!CheckForCollision(time))
        {
            T.position = CalculatePosition(time);
        }
    }

    /// <summary>
    /// Worked example with deltaTime 0.02: at 0.03 s elapsed the rays start at 0.03 s and 0.01 s
    /// and end at 0.05 s; at 0.1 s both start at 0.08 s and end at 0.12 s. So the test reaches one
    /// frame ahead of the current position.
    /// </summary>
    private bool CheckForCollision(float time)
    {
        float previousTime = time;
        if (previousTime > TIME_TO_CLEAR_OWN_BLOCKS)
            previousTime -= Time.deltaTime;

        time -= Time.deltaTime;
        Vector3 previousPosition = CalculatePosition(previousTime);
        Vector3 position = CalculatePosition(time);
        Vector3 currentPosition = CalculatePosition(Time.time - _startTime + Time.deltaTime);
        return CheckForDirectHit(previousPosition, position, currentPosition);
    }

    private bool CheckForDirectHit(Vector3 previousPosition, Vector3 position, Vector3 currentPosition)
    {
        // The outward ray covers previous to one-frame-ahead; the default hit result faces back
        // along it from the previous position.
        var currentRay = CreateRay(previousPosition, currentPosition, out Vector3 direction, out float distance);

        var hitResult = new HitResult
        {
            hitPoint = previousPosition,
            normal = -direction
        };
        // The second ray starts one frame behind the current position, and reusing the out
        // parameters replaces the direction above.
        var prevRay = CreateRay(position, currentPosition, out direction, out distance);

        bool getDamage = false;

        bool didHit = ShotRaycaster.Raycast(ref currentRay, ref prevRay, ref _raycastParameters, ref hitResult);
        
        if (didHit)
        {
            if(_shootingNode != null)
            {
				var targetType = hitResult.targetType;

				getDamage = true;

				if (TargetRules.IsMachine(targetType))
				{
					// The physics body is looked up from the hit machine's id; the team test is
					// skipped if no body is registered.
					var rigidbody = _rigidbodyContainer.Get(targetType, hitResult.hitTargetMachineId);

					if (rigidbody != null)
					{
						int playerId = GetPlayerId(rigidbody, targetType);

						bool onOwnersTeam = IsOnOwnersTeam(playerId, targetType);

						if(onOwnersTeam)
						{
							getDamage = false;
							if (_reportDamage)
							{
							}
						}
					}
				}

				if (getDamage)
				{
				}

            }

            DisableProjectile();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The ray direction is normalised by dividing by its own length, which also becomes the ray's
    /// maximum distance.
    /// </summary>
    private ShotRaycaster.RayData CreateRay(Vector3 start, Vector3 position, out Vector3 direction, out float distance)
    {
        direction = position - start;
        distance = direction.magnitude;
        direction = direction / distance;
        return new ShotRaycaster.RayData
        {
            origin = start,
            direction = direction,
            distance = distance
        };
    }

    private Vector3 CalculatePosition(float time)
    {
        Vector3 additionalvelocity = _startVelocity * time;
        return _startPosition + additionalvelocity;
    }

    /// <summary>
    /// Ids below zero, which GetPlayerId returns for a missing body, count as not on the owner's
    /// team.
    /// </summary>
    private bool IsOnOwnersTeam(int playerId, TargetType targetType)
    {
        if (playerId < 0) return false;
        int team = _playerTeamsContainer.GetGroup(targetType, playerId);
        return _ownerTeam == team;
    }

    /// <summary>
    /// Resolves in three steps: the body's root object, then the machine id for that root, then the
    /// player id owning that machine.
    /// </summary>
    private int GetPlayerId(Rigidbody rigidbody, TargetType targetType)
    {
        if (rigidbody == null) return -1;
        var machineRoot = GameObjectUtils.GetRootObject(rigidbody.transform);
        int machineId = _machineRootContainer.GetEntityMachineID(targetType, machineRoot);
        int playerId = _playerMachinesContainer.GetValue(targetType, machineId);
        return playerId;
    }

    /// <summary>
    /// Deactivating the object fires OnDisable on its components. After that, only this component
    /// is destroyed, so the GameObject remains available for reuse.
    /// </summary>
    private void DisableProjectile()
    {
        this.gameObject.SetActive(false);
        Destroy(this);
    }

    public void SetActive(bool value)
    {
        this.gameObject.SetActive(value);
    }
}
