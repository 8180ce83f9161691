using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;
using Svelto.Tasks;

/// <summary>
/// Restores a player machine once its stage is set. SettleMachine runs as a coroutine: it applies
/// hits each frame until the machine's linked placements are empty, then builds colliders on a
/// layer chosen by whether the machine is local and whether a world switch is pending. It then
/// queues the final placement. PhysicsTick runs each queued action, which activates the view, moves
/// the rigidbody onto the ground and publishes the player. Registered IBoolReceiver components are
/// told when a local machine is held kinematic and when it is released.
/// </summary>
internal sealed class PhysicsEngine : IEngine, IPhysicallyTickable
{
	public PhysicsEngine()
	{
		_cubeResetActions = new FasterList<Action>();
		_engines = new FasterList<IBoolReceiver>();
	}

	[Inject] internal ShieldTargetRegistry      Placements        { private get; set; }
	[Inject] internal TargetSelector            Connections       { private get; set; }
	[Inject] internal ApplicationEvents         ConnectionPoints  { private get; set; }
	[Inject] internal EventBus                  BuildingEvents    { private get; set; }
	[Inject] internal PendingQueues             MachineStates     { private get; set; }
	[Inject] internal TargetRegistry2           Sounds            { private get; set; }
	[Inject] internal TargetRegistry            Grids             { private get; set; }
	[Inject] internal NameIdRegistry            Labels            { private get; set; }
	[Inject] internal TargetHierarchyMap        Inputs            { private get; set; }
	[Inject] internal KeyedRegistry             Effects           { private get; set; }
	[Inject] internal RigidbodyRegistry         Rigidbodies       { private get; set; }
	[Inject] internal ComponentAssignService    NetworkEvents     { private get; set; }

	/// <summary>
	/// Starts SettleMachine on the shared TaskRunner with attaching set, which lets a local machine
	/// be held still for a second after placement.
	/// </summary>
	internal void BeginSettle(MachineStateData target)
	{
		TaskRunner.Instance.Run(SettleMachine(target, true), true);
	}

	/// <summary>
	/// Same as BeginSettle, except that no velocity reset is started for a local machine.
	/// </summary>
	internal void BeginLift(MachineStateData target)
	{
		TaskRunner.Instance.Run(SettleMachine(target, false), true);
	}

	IEnumerator SettleMachine(MachineStateData target, bool isAttaching)
	{
		int entityId = target.stage;
		int machineId = Inputs.GetStored(TargetType.Player, entityId);

		Connections.ResetTargets(TargetType.Player, machineId);
		HashSet<Cube> linkedPlacements = Placements.GetTargets(TargetType.Player, machineId);
		Rigidbody body = Rigidbodies.Get(TargetType.Player, machineId);

		// Yields a frame between passes and moves on only once the set is empty. If the set never
		// empties, this coroutine keeps running.
		while (linkedPlacements.Count > 0)
		{
			Connections.ApplyHits(linkedPlacements, TargetType.Player, machineId);
			yield return null;
		}

		bool isQuick = Grids.IsPlayer(TargetType.Player, entityId);
		PhysicsColliderCache effect = NetworkEvents.GetColliderCache(TargetType.Player, machineId);

		// Local machines get a collider build of 1.5 seconds, all others 4.
		float duration = isQuick ? 1.5f : 4f;

		int effectKind;
		if (isQuick)
			effectKind = PhysicsLayers.LocalPlayerLayer;
		else if (WorldSwitcher.IsPendingSwitch() == false)
			effectKind = PhysicsLayers.RemotePlayerLayer;
		else
			effectKind = PhysicsLayers.SwitchingPlayerLayer;

		effect.BuildColliders(effectKind, duration, body.transform);

		// A placement is queued only for entities present in Effects. ApplySettledMachine checks
		// again because the entity may be gone by the next physics tick.
		if (Effects.Contains(entityId))
		{
			MachineViewContext view = ConnectionPoints.GetMachineView(machineId);
			int slotId = Grids.GetGroup(TargetType.Player, entityId);

			if (isAttaching && isQuick)
				TaskRunner.Instance.Run(ResetPlayerVelocity(body, 1f), true);

			// The lambda captures the view, slot and flags computed now, and the placement uses
			// those values.
			_cubeResetActions.Add(() => ApplySettledMachine(target, entityId, body, view, isQuick, slotId));
		}
	}

	void ApplySettledMachine(MachineStateData target, int entityId, Rigidbody body, MachineViewContext view, bool isQuick, int slotId)
	{
		if (Effects.Contains(entityId) == false)
			return;

		view.machineObject.SetActive(true);
		PlaceMachine(body, view, target.rotation, target.position, target.velocity, target.angularVelocity);

		if (isQuick == false)
			MachineStates.Enqueue(entityId, view.activeIndex, view.moduleList);

		Sounds.AddTarget(TargetType.Player, entityId);

		string name = Labels.GetName(entityId);
		PlayerInfo playerInfo = new PlayerInfo(entityId, name, slotId, Grids.IsPlayerGroup(slotId), view, false);
		BuildingEvents.Publish(playerInfo);
	}

	void PlaceMachine(Rigidbody body, MachineViewContext view, Quaternion rotation, Vector3 position, Vector3 velocity, Vector3 angularVelocity)
	{
		MachineInfo machineInfo = view.machineInfo;
		Vector3 rayOrigin = position + Vector3.up * machineInfo.MachineSize.y;
		Vector3 centerOfMass = body.centerOfMass;
		// With MachineSize.y 2 and MachineCenter.y 1, the bottom is 0. A centre of mass at y 0.8
		// is then lowered by 1.0 to -0.2, which is 0.2 below the bottom, so the body ends up with
		// its bottom 0.2 above the target point.
		float machineBottom = machineInfo.MachineCenter.y - machineInfo.MachineSize.y * 0.5f;
		float heightAboveBottom = centerOfMass.y - machineBottom;
		centerOfMass.y -= 0.2f + heightAboveBottom;

		RaycastHit hit;
		// Casts down up to 16 units from one machine height above the target. On a hit, the
		// rotation is tilted to the ground normal and the hit point replaces the position; on a
		// miss, the given pose is kept.
		if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 16f, PhysicsLayers.GroundMask))
		{
			rotation = Quaternion.FromToRotation(Vector3.up, hit.normal) * rotation;
			position = hit.point;
		}

		body.position = position - rotation * centerOfMass;
		body.rotation = rotation;
		// VelocityChange applies the stored velocities directly, without regard to mass.
		body.AddForce(velocity, ForceMode.VelocityChange);
		body.AddTorque(angularVelocity, ForceMode.VelocityChange);
	}

	/// <summary>
	/// Physics Callback
	/// </summary>
	/// <param name = "deltaTime"></param>
	public void PhysicsTick(float deltaTime)
	{
		// Runs queued placements inside the physics step until the queue is empty.
		while (_cubeResetActions.Count > 0)
		{
			_cubeResetActions[0].Invoke();
			_cubeResetActions.UnorderredRemoveAt(0);
		}
	}

	void OnCubeMachineTick(bool state)
	{
		for (int i = 0; i < _engines.Count; i++)
		{
			_engines[i].OnStateChanged(state);
		}
	}

	IEnumerator ResetPlayerVelocity(Rigidbody body, float timer)
	{
		body.isKinematic = true;

		OnCubeMachineTick(true);

		// Counts the timer down by frame time, so with a timer of 1 the body stays kinematic for
		// about one second.
		while ((timer -= Time.deltaTime) > 0)
		{
			yield return null;
		}

		body.isKinematic = false;

		OnCubeMachineTick(false);
	}

	public Type[] AcceptedComponents()
	{
		return new Type[] { typeof(IBoolReceiver) };
	}

	/// <summary>
	/// Components arrive as the IBoolReceiver type listed in AcceptedComponents. They receive true
	/// when a local machine turns kinematic and false when it is released.
	/// </summary>
	public void Add(IComponent component)
	{
		_engines.Add(component as IBoolReceiver);
	}

	public void Remove(IComponent component)
	{
		_engines.UnorderredRemove(component as IBoolReceiver);
	}

	readonly FasterList<Action> _cubeResetActions;
	readonly FasterList<IBoolReceiver> _engines;
}
