/*
 * Runs a radar on a machine. Every few frames it scans the live players of the opposing group,
 * records which of them are within a horizontal range, and targets the nearest one that the jammer
 * manager does not report as blinking. Update chains FindTarget, RotateDish and SetIndicators,
 * which share the frame counter and the current target. Range entry and exit, enabling, disabling
 * and player destruction are reported to the injected notifier, and LevelUp scales range and
 * anti-jammer power from the inspector base values.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Svelto.IoC;
using UnityEngine;

public sealed class CubeEnemyRadar : MonoBehaviour, ILevelUpReceiver
{
	private const int CHECK_FOR_NEW_TARGET_EVERY_X_FRAMES = 30;

	[Inject]
	internal BoardService machineRootContainer { private get; set; }

	[Inject]
	internal RigidbodyRegistry rigidbodyDataContainer { private get; set; }

	[Inject]
	internal TargetRegistry playerTeamsContainer { private get; set; }

	[Inject]
	internal TargetHierarchyMap playerMachinesContainer { private get; set; }

	[Inject]
	internal TargetRegistry2 livePlayersContainer { private get; set; }

	[Inject]
	internal CubeEnemyRadarNotifier mediator { private get; set; }

	[Inject]
	internal EventBus machineSpawnDispatcher { private get; set; }

	[Inject]
	internal JammerManager jammerManager { private get; set; }

	[Inject]
	internal EntityEventHub destructionReporter { private get; set; }

	public Transform horizTrans;

	public Transform vertTrans;

	public GameObject[] indicators;

	public float rotationSpeed = 1f;

	public float minDishAngle = 300f;

	public float maxDishAngle = 345f;

	public float range = 50f;

	public float antiJammerPower = 3f;

	private Rigidbody _currentTarget;

	private HashSet<int> _playersInRange = new HashSet<int>();

	/// <summary>
	/// Frames since the last scan. FindTarget scans once this exceeds 30 and then resets it to 0,
	/// so after a reset 31 increments pass and a scan runs on every 32nd frame.
	/// </summary>
	private int _lastTargetCheck;
    /// <summary>
    /// Shared by all radars and incremented in each Start, so radars begin their counters at
    /// different values and scan on different frames; a radar started with a value above 30 scans
    /// on its first Update.
    /// </summary>
    private static int _startFrame = 0;

	private bool _isOnMyTeam;

	private bool _initialized;

	private float _range;

	private float _power;

	public int ownerMachineId { get; private set; }

	public int ownerPlayerId { get; private set; }

	public float GetRange()
	{
		return _range;
	}

	public float GetPower()
	{
		return _power;
	}

	/// <summary>
	/// Works from the base fields each time, so repeated calls do not compound. Start overwrites
	/// both values with the base ones, so a call only lasts if it comes after Start.
	/// </summary>
	public void LevelUp(OverclockerLevelData data)
	{
		_range = range * data.radarRange;
		_power = antiJammerPower * data.radarPower;
	}

	/// <summary>
	/// Called when the destruction reporter signals a removed entity. It notifies and drops the id
	/// only if that id is currently in range.
	/// </summary>
	private void HandleOnDestroyed(int playerId)
	{
		UpdatePlayerInRange(false, playerId);
	}

	private void Start()
	{
	    _lastTargetCheck = _startFrame;
	    _startFrame++;
		_range = range;
		_power = antiJammerPower;
		for (int i = 0; i < indicators.Length; i++)
		{
			if (indicators[i] != null)
			{
				indicators[i].SetActive(false);
			}
		}
		// Owner ids are resolved by a chain: root object to machine id, machine id to player id,
		// then player id to group membership.
		GameObject rootObject = GameObjectUtils.GetRootObject(base.transform);
		ownerMachineId = machineRootContainer.GetMachineIdForRootObject(TargetType.Player, rootObject);
		ownerPlayerId = playerMachinesContainer.GetValue(TargetType.Player, ownerMachineId);
		_isOnMyTeam = playerTeamsContainer.IsSameGroupAsPlayer(TargetType.Player, ownerPlayerId);
		// Unity calls OnEnable before Start on first enable, when the owner ids are not yet known.
		// OnEnable is therefore guarded by this flag and invoked here once the ids are known.
		_initialized = true;
		OnEnable();
		EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700108984), EventAction.PlaySound, null, base.gameObject);
	}

	private void FindTarget()
	{
		if (_lastTargetCheck > 30)
		{
			IList<int> allLivePlayers = livePlayersContainer.GetTargets(TargetType.Player);
			int i = 0;
			Rigidbody rigidbody = null;
			float num = float.PositiveInfinity;
			// The previous target is kept so that the sound change below runs only when the choice
			// differs.
			Rigidbody rigidbody2 = _currentTarget;
			_currentTarget = null;
			for (; i < allLivePlayers.Count; i++)
			{
				int num2 = allLivePlayers[i];
				if (!isOpponent(num2))
				{
					continue;
				}
				int machineIdForPlayerId = playerMachinesContainer.GetStored(TargetType.Player, num2);
				rigidbody = rigidbodyDataContainer.Get(TargetType.Player, machineIdForPlayerId);
				if (rigidbody != null)
				{
					Vector3 position = rigidbody.transform.position;
					// Moving the target to the dish's height makes the range check horizontal, so
					// height difference is ignored.
					position.y = vertTrans.position.y;
					float sqrMagnitude = (vertTrans.position - position).sqrMagnitude;
					// Comparing squared distances avoids a square root; for example, range 50
					// compares against 2500.
					bool flag = sqrMagnitude < _range * _range;
					UpdatePlayerInRange(flag, num2);
					// A blinking machine is still recorded as in range, but it cannot become the
					// target.
					if (flag && sqrMagnitude < num && !jammerManager.IsBlinking(machineIdForPlayerId))
					{
						num = sqrMagnitude;
						_currentTarget = rigidbody;
					}
				}
			}
			// Sounds change only when the target changed and IsPlayer holds for the owner machine
			// id. Losing the target plays one sound and restarts the sound begun in Start;
			// acquiring a target plays another sound and stops that one.
			if (rigidbody2 != _currentTarget && playerTeamsContainer.IsPlayer(TargetType.Player, ownerMachineId))
			{
				if (_currentTarget == null)
				{
					EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110689), EventAction.PlaySound, null, base.gameObject);
					EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700108984), EventAction.PlaySound, null, base.gameObject);
				}
				else
				{
					EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700110618), EventAction.PlaySound, null, base.gameObject);
					EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700108984), EventAction.StopSound, null, base.gameObject);
				}
			}
			_lastTargetCheck = 0;
		}
		else
		{
			_lastTargetCheck++;
		}
	}

	private bool isOpponent(int playerId)
	{
		// A player is an opponent when its group membership differs from the owner's; for example,
		// an owner in the group and a player outside it gives true.
		return playerTeamsContainer.IsSameGroupAsPlayer(TargetType.Player, playerId) != _isOnMyTeam;
	}

	/// <summary>
	/// The mediator is called only when the state changes, on entry or exit, so a player who stays
	/// in range is reported once.
	/// </summary>
	private void UpdatePlayerInRange(bool playerIsInRange, int playerId)
	{
		if (playerIsInRange && !_playersInRange.Contains(playerId))
		{
			mediator.RaiseEnemyRemoved(playerId, this);
			_playersInRange.Add(playerId);
		}
		else if (!playerIsInRange && _playersInRange.Contains(playerId))
		{
			mediator.RaiseEnemyUpdated(playerId, this);
			_playersInRange.Remove(playerId);
		}
	}

	/// <summary>
	/// Returns the live set itself, so callers see later additions and removals.
	/// </summary>
	public HashSet<int> GetPlayersInRangeList()
	{
		return _playersInRange;
	}

	/// <summary>
	/// Each axis turns at most rotationSpeed degrees per second toward the target. With no target,
	/// the horizontal pivot spins steadily instead.
	/// </summary>
	private void RotateDish()
	{
		if (_currentTarget != null)
		{
			Vector3 from = _currentTarget.worldCenterOfMass - vertTrans.position;
			float value = Vector3.Dot(from, horizTrans.forward);
			// Removing the component along the pivot's forward axis leaves the target direction in
			// the plane the pivot turns in. Its angle to up gives the step size, and its side
			// relative to right gives the sign.
			Vector3 vector = from - horizTrans.forward * value;
			vector.Normalize();
			float num = Vector3.Angle(vector, horizTrans.up);
			float num2 = -1f * Mathf.Sign(Vector3.Dot(vector, horizTrans.right));
			if (num > rotationSpeed * Time.deltaTime)
			{
				num = rotationSpeed * Time.deltaTime;
			}
			horizTrans.Rotate(new Vector3(0f, 0f, num * num2), Space.Self);
			value = Vector3.Dot(from, vertTrans.forward);
			Vector3 vector2 = from - vertTrans.forward * value;
			vector2.Normalize();
			num = Vector3.Angle(vector2, vertTrans.up);
			num2 = -1f * Mathf.Sign(Vector3.Dot(vector2, vertTrans.right));
			if (num > rotationSpeed * Time.deltaTime)
			{
				num = rotationSpeed * Time.deltaTime;
			}
			// The vertical step is skipped when the resulting local z angle would fall strictly
			// between minDishAngle and maxDishAngle. With 300 and 345, a z of 340 plus a step of 2
			// gives 342, so no rotation happens.
			if (num * num2 + vertTrans.localEulerAngles.z > minDishAngle && num * num2 + vertTrans.localEulerAngles.z < maxDishAngle)
			{
				return;
			}
			vertTrans.Rotate(new Vector3(0f, 0f, num * num2), Space.Self);
		}
		else
		{
			horizTrans.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));
		}
	}

	private void SetIndicators()
	{
		// Update calls this after FindTarget, so the counter exceeds 30 only in the frame just
		// before a scan, and the indicators use the target chosen by the previous scan.
		if (_lastTargetCheck > 30)
		{
			if (_currentTarget != null)
			{
				float num = Vector3.Distance(_currentTarget.worldCenterOfMass, vertTrans.position);
				// The range is split into equal bands. With range 50 and 5 indicators the band is
				// 10, and a distance of 25 lights indicators 0 to 2 (below 50, 40 and 30). This
				// distance is 3D to the center of mass, unlike the horizontal distance used for
				// targeting.
				float num2 = _range / (float)indicators.Length;
				for (int i = 0; i < indicators.Length; i++)
				{
					if (num < _range - (float)i * num2)
					{
						if (indicators[i] != null)
						{
							indicators[i].SetActive(true);
						}
					}
					else if (indicators[i] != null)
					{
						indicators[i].SetActive(false);
					}
				}
			}
			else
			{
				GameObject[] array = indicators;
				foreach (GameObject gameObject in array)
				{
					if (gameObject != null)
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}

	private void Update()
	{
		FindTarget();
		RotateDish();
		SetIndicators();
	}

	/// <summary>
	/// Reports every in-range player through RaiseEnemyUpdated, the same call used when a player
	/// leaves range, then clears the set, reports the owner and unsubscribes. This undoes what
	/// OnEnable and the scans set up.
	/// </summary>
	private void OnDisable()
	{
		if (_initialized)
		{
			foreach (int playersInRange in _playersInRange)
			{
				mediator.RaiseEnemyUpdated(playersInRange, this);
			}
			_playersInRange.Clear();
			mediator.RaiseEnemyStateChanged(ownerMachineId, _isOnMyTeam, this);
			destructionReporter.UnsubscribeEntityRemoved(HandleOnDestroyed);
		}
	}

	private void OnEnable()
	{
		if (_initialized)
		{
			mediator.RaiseEnemyAdded(ownerMachineId, this);
			destructionReporter.SubscribeEntityRemoved(HandleOnDestroyed);
		}
	}
}
