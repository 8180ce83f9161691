using System;
using System.Collections.Generic;
using Simulation;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Walks a machine on its legs: builds the mech leg controller for its mech legs and the balance
/// controller for its insect legs, on the ground layers, hands them the legs whose cubes are active
/// and runs both on each physics step. Another player's machine, moved from the network, only has its
/// insect legs place their feet (CubeLegsController).
/// </summary>
sealed class LegManager : IPhysicallyTickable
{
	Rigidbody _rigidbody;
	ITicker _ticker;
	MechLegController _mechLegController;
	LegFootPlacer _legController;
	CubeMechLeg[] _mechLegs;
	CubeLeg[] _legs;
	HashSet<Component> _activeLegs = new HashSet<Component>();

	[Inject]
	public TargetViewRegistry MachineViews { private get; set; }

	[Inject]
	public BoardService Machines { private get; set; }

	/// <summary>
	/// A machine with no legs is not added to the ticker.
	/// </summary>
	public void Initialize(Rigidbody rigidbody, IMachineControl machineControl, ITicker ticker)
	{
		_mechLegs = rigidbody.GetComponentsInChildren<CubeMechLeg>();
		_legs = rigidbody.GetComponentsInChildren<CubeLeg>();
		if (_mechLegs.Length > 0)
		{
			_mechLegController = new MechLegController(rigidbody.gameObject, MachineViews, machineControl, PhysicsLayers.GroundMask);
		}
		if (_legs.Length > 0)
		{
			_legController = new LegBalanceController(rigidbody.gameObject, machineControl, PhysicsLayers.GroundMask);
		}
		if (_mechLegController == null && _legController == null)
		{
			return;
		}
		_rigidbody = rigidbody;
		_ticker = ticker;
		ticker.Add(this);
	}

	public void InitializeRemote(Rigidbody rigidbody, ITicker ticker)
	{
		_legs = rigidbody.GetComponentsInChildren<CubeLeg>();
		if (_legs.Length > 0)
		{
			_legController = new CubeLegsController(rigidbody.gameObject);
			_rigidbody = rigidbody;
			_ticker = ticker;
			ticker.Add(this);
		}
	}

	public void PhysicsTick(float deltaSec)
	{
		if (_rigidbody == null)
		{
			_ticker.Remove(this);
			return;
		}
		GameObject root = GameObjectUtils.GetRootObject(_rigidbody.transform);
		// The mech legs probe their own machine's cubes, which are known by its id once it is registered.
		if (_mechLegController != null && Machines.IsEntityReferenceRegistered(TargetType.Player, root))
		{
			_mechLegController.SetTargetId(Machines.GetMachineIdForRootObject(TargetType.Player, root));
			UpdateActiveLegs(_mechLegs, _mechLegController.AddLeg, _mechLegController.RemoveLeg);
			_mechLegController.UpdateLegs(deltaSec);
			_mechLegController.PostUpdateLegs(deltaSec);
		}
		if (_legController != null)
		{
			UpdateActiveLegs(_legs, _legController.AddLeg, _legController.RemoveLeg);
			_legController.ApplyGravity(deltaSec);
			_legController.ApplyStep(deltaSec);
		}
	}

	/// <summary>
	/// A leg whose cube is destroyed (made inactive) leaves its controller, and comes back with it.
	/// </summary>
	void UpdateActiveLegs<T>(T[] legs, Action<T> add, Action<T> remove) where T : Component
	{
		for (int i = 0; i < legs.Length; i++)
		{
			bool active = legs[i].gameObject.activeInHierarchy;
			if (active && _activeLegs.Add(legs[i]))
			{
				add(legs[i]);
			}
			else if (!active && _activeLegs.Remove(legs[i]))
			{
				remove(legs[i]);
			}
		}
	}
}
