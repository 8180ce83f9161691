/*
 * Entity-system engine that keeps laser, rail and nano projectile nodes keyed by ID. Each tick it
 * raycasts every live projectile along its predicted segment from the current to the next
 * position. On a hit it stores the hit results on the node and dispatches weapon damage. It then
 * routes the first result to the node's shield, ally, enemy, self, environment or protonium
 * dispatchers, snaps the transform to the hit point and disables the projectile. When a hit is
 * reported generically, a shared shot message is also sent through a command that
 * OnDependenciesInjected builds once, so injection must finish before the first hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using Simulation;

sealed class ProjectileHitEngine : INodeEngine<INode>, IDependencyAware, ITickable
{
	/// <summary>
	/// Built once and reused for every reported hit.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		_fireMissCommand = NodeBuilder.Build<FireMissCommand>();
	}

	/// <summary>
	/// Nodes must not be added to or removed from the dictionary during this loop, because changing
	/// a Dictionary inside foreach throws.
	/// </summary>
	void ITickable.Tick(float deltaSec)
	{
		foreach (var pair in _projectileNodes)
		{
			var node = pair.Value;

			// The disabled flag is set after a hit, so a projectile that has hit is no longer
			// raycast.
			if (node.transformComponent.Transform.gameObject.activeInHierarchy && node.projectileAliveComponent.active && !node.projectileStateComponent.disabled)
			{
				Move(node);
			}
		}
	}

	[Inject]
	internal TargetViewRegistry MachineTargetLookup
	{
		get
		{
			return _targetViewRegistry;
		}
		private set
		{
			_targetViewRegistry = value;
		}
	}

	[Inject]
	internal RigidbodyRegistry RigidbodyLookup
	{
		get
		{
			return _rigidbodyRegistry;
		}
		private set
		{
			_rigidbodyRegistry = value;
		}
	}

	[Inject]
	internal BoardService TeamChecker
	{
		get
		{
			return _boardService;
		}
		private set
		{
			_boardService = value;
		}
	}

	[Inject]
	internal TargetHierarchyMap MachineIdResolver
	{
		get
		{
			return _targetHierarchyMap;
		}
		private set
		{
			_targetHierarchyMap = value;
		}
	}

	[Inject]
	internal TargetRegistry AllianceChecker
	{
		get
		{
			return _targetRegistry;
		}
		private set
		{
			_targetRegistry = value;
		}
	}

	[Inject]
	internal CallbackRegistry DamageCalculator
	{
		get
		{
			return _callbackRegistry;
		}
		private set
		{
			_callbackRegistry = value;
		}
	}

	[Inject]
	internal ShieldTargetRegistry ShieldStatus
	{
		get
		{
			return _shieldTargetRegistry;
		}
		private set
		{
			_shieldTargetRegistry = value;
		}
	}

	[Inject]
	internal CommandFactory2 NodeBuilder
	{
		get
		{
			return _commandFactory;
		}
		private set
		{
			_commandFactory = value;
		}
	}

	/// <summary>
	/// Lists the node types the engine root should pass to Add and Remove.
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new Type[] { typeof(LaserProjectileNode), typeof(RailProjectileNode), typeof(NanoProjectileNode) };
	}

	/// <summary>
	/// The three node types are used through ProjectileNode. A duplicate ID makes Dictionary.Add
	/// throw, and other node types are ignored.
	/// </summary>
	public void Add(INode node)
	{
		if (node is LaserProjectileNode || node is RailProjectileNode || node is NanoProjectileNode)
		{
			var projectileNode = node as ProjectileNode;
			_projectileNodes.Add(projectileNode.ID, projectileNode);
		}
	}

	/// <summary>
	/// Removing an ID that is not stored does nothing.
	/// </summary>
	public void Remove(INode node)
	{
		if (node is LaserProjectileNode || node is RailProjectileNode || node is NanoProjectileNode)
		{
			var projectileNode = node as ProjectileNode;
			int id = projectileNode.ID;
			_projectileNodes.Remove(id);
		}
	}

	/// <summary>
	/// Does not move the transform. It only casts along the predicted segment, and the position
	/// changes only on a hit.
	/// </summary>
	void Move(ProjectileNode node)
	{
		var predictedProjectilePosition = node.predictedProjectilePosition;

		RaycastForCollisions(predictedProjectilePosition.currentPos, predictedProjectilePosition.nextPos, node);
	}

	/// <summary>
	/// Weapon damage is dispatched before the hit is routed. Only the first result decides the
	/// routing and the new position.
	/// </summary>
	void RaycastForCollisions(Vector3 currentPos, Vector3 nextPos, ProjectileNode node)
	{
		HitResult[] results;
		int resultsUsed;
		var hitsSomething = RunCollision(node, out results, out resultsUsed);
		if (hitsSomething)
		{
			node.weaponDamageComponent.hitResults = results;
			node.weaponDamageComponent.numHits = resultsUsed;

			DispatchWeaponDamage(node);
			DispatchHit(node, results[0]);

			node.transformComponent.Transform.position = results[0].hitPoint;

			node.projectileStateComponent.disabled = true;
		}
	}

	/// <summary>
	/// The results array is sized to hitDepth, and the same value is passed as the maximum, so
	/// resultsUsed never exceeds the array length. Enemy-owned shots use TeamTag, others ShieldTag,
	/// and AI owners set ignoreSelf.
	/// </summary>
	bool RunCollision(ProjectileNode node, out HitResult[] results, out int resultsUsed)
	{
		var currentPos = node.predictedProjectilePosition.currentPos;
		var nextPos = node.predictedProjectilePosition.nextPos;
		Vector3 direction;
		float dist;
		var line = GetRaycastLine(currentPos, nextPos, out direction, out dist);

		var raycast = new ShotRaycaster.ShotContext
		{
			linking = TeamChecker,
			players = AllianceChecker,
			playerMachineIdProvider = MachineIdResolver,
			machineIdLookup = MachineTargetLookup,
			enemyShieldTag = node.projectileOwnerComponent.isEnemy ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag,
			machineId = node.projectileOwnerComponent.ownerId,
			ignoreSelf = node.projectileOwnerComponent.isAi,
		};

		results = new HitResult[node.weaponDamageComponent.hitDepth];

		return ShotRaycaster.Raycast(ref line, ref raycast, results, out resultsUsed, node.weaponDamageComponent.hitDepth);
	}

	/// <summary>
	/// Normalizes the segment. For example, from (0,0,0) to (0,0,4) gives dist 4 and direction
	/// (0,0,1). Equal points make dist zero, and the division then yields non-finite components.
	/// </summary>
	ShotRaycaster.RayData GetRaycastLine(Vector3 currentPos, Vector3 nextPos, out Vector3 direction, out float dist)
	{
		direction = nextPos - currentPos;
		dist = direction.magnitude;
		direction = direction / dist;

		return new ShotRaycaster.RayData
		{
			origin = currentPos,
			direction = direction,
			distance = dist,
		};
	}
	
	/// <summary>
	/// Passes the projectile's node ID, not the weapon id, to the damage dispatcher.
	/// </summary>
	void DispatchWeaponDamage(ProjectileNode node)
	{
		var weaponDamageComponent = node.weaponDamageComponent;

		var weaponId = node.ID;
		weaponDamageComponent.weaponDamage.Dispatch(ref weaponId);
	}

	/// <summary>
	/// Runs only when the owner reports damage. For a machine target whose rigidbody is found, a
	/// hit on a foe goes to the shield path and suppresses the generic report. An ally hit may also
	/// dispatch hitAlly and still falls through to the generic report. Self and own-base hits,
	/// non-machines and machines without a rigidbody use only the generic report.
	/// </summary>
	void DispatchHit(ProjectileNode node, HitResult hitResult)
	{
		var projectileOwnerComponent = node.projectileOwnerComponent;

		if (projectileOwnerComponent.reportDamage)
		{
			var targetType = hitResult.targetType;
			bool reportDamage = true;

			if (TargetRules.IsMachine(targetType))
			{
				var targetRigidbody = RigidbodyLookup.Get(targetType, hitResult.hitTargetMachineId);
				if (targetRigidbody != null)
				{
					var targetId = MachineIdResolver.GetValue(targetType, hitResult.hitTargetMachineId);
					// Whether the hit target is a player, passed on to the hit info.
					bool hitTargetShield = AllianceChecker.IsPlayer(targetType, targetId);
					bool isOwnerPlayer = AllianceChecker.IsPlayer(TargetType.Player, projectileOwnerComponent.ownerId);
					var rotation = Quaternion.LookRotation(hitResult.normal);

					if (hitResult.hitAlly == false && hitResult.hitSelf == false && hitResult.hitOwnBase == false)
					{
						reportDamage = false;

						Cube shieldCube = null;
						var targetGrid = MachineTargetLookup.GetView(targetType, hitResult.hitTargetMachineId);
						// Finds the cube at the hit voxel in the target's grid; it may be null.
						shieldCube = BoundsCalculator.GetCube(hitResult.hitInfo.voxel, targetGrid);
						var reportBullet = IShieldHit(shieldCube);
						HitShield(hitResult.hitPoint, rotation, reportBullet, hitResult.hitSelf, targetType, node, hitTargetShield, isOwnerPlayer);
					}
					else if (hitResult.hitAlly)
					{
						var hit = new Simulation.HitInfo(node.weaponIdComponent.weaponId, targetType, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, true, false, hitResult.hitPoint, rotation, Vector3.up, false, hitTargetShield, isOwnerPlayer, false, null);

						// hitAlly fires only when the shield registry holds player targets for
						// that machine.
						if (ShieldStatus.HasTargets(TargetType.Player, hitResult.hitTargetMachineId))
						{
							node.hitSomethingComponent.hitAlly.Dispatch(ref hit);
						}
					}
				}
			}

			if (reportDamage)
			{
				var rotation = Quaternion.LookRotation(hitResult.normal);
				HitSomething(ref hitResult, rotation, targetType, node);
				// The flag after true is set for any friendly hit: self, own base or ally.
				_fireShotMessage.SetShotData(node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory, hitResult.hitPoint, hitResult.normal, true, hitResult.hitSelf || hitResult.hitOwnBase || hitResult.hitAlly, targetType);
				_fireMissCommand.Inject(_fireShotMessage).Execute();
			}
		}
	}

	/// <summary>
	/// True only when a cube was found and still has health above zero.
	/// </summary>
	bool IShieldHit(Cube shieldCube)
	{
		if (shieldCube != null && shieldCube.health > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Player targets dispatch hitShield when the cube is alive and hitEnemy otherwise. Team bases
	/// and fusion towers dispatch hitProtonium, and other types dispatch nothing. The isEnemy
	/// argument receives isOwnerPlayer from DispatchHit.
	/// </summary>
	void HitShield(Vector3 hitPosition, Quaternion rotation, bool reportBullet, bool hitSelf, TargetType enemiesLayer, ProjectileNode node, bool hitTargetShield, bool isEnemy)
	{
		var hit = new Simulation.HitInfo(enemiesLayer, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, true, hitSelf, hitPosition, rotation, Vector3.up, reportBullet, hitTargetShield, isEnemy, false, null);

		var i = node.hitSomethingComponent;
		switch (enemiesLayer)
		{
			case TargetType.Player:
				if (reportBullet)
				{
					i.hitShield.Dispatch(ref hit);
				}
				else
				{
					i.hitEnemy.Dispatch(ref hit);
				}
				break;
			case TargetType.TeamBase:
			case TargetType.FusionTower:
				i.hitProtonium.Dispatch(ref hit);
				break;
		}
	}

	/// <summary>
	/// Players dispatch hitSelf only on self, ally or own-base hits, and bases and towers only on
	/// own-base hits. Fusion shields and the environment always dispatch. Other target types
	/// dispatch nothing.
	/// </summary>
	void HitSomething(ref HitResult hitResult,Quaternion rotation, TargetType enemiesLayer, ProjectileNode node)
	{
		var hit = new Simulation.HitInfo(enemiesLayer, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, true, false, hitResult.hitPoint, rotation, Vector3.up, false, false, false, false, null);

		var i = node.hitSomethingComponent;
		switch (enemiesLayer)
		{
			case TargetType.Player:
				if (hitResult.hitSelf || hitResult.hitAlly || hitResult.hitOwnBase)
				{
					var hitInfo = hit;
					i.hitSelf.Dispatch(ref hitInfo);
				}
				break;
			case TargetType.TeamBase:
			case TargetType.FusionTower:
				if (hitResult.hitOwnBase)
				{
					i.hitSelf.Dispatch(ref hit);
				}
				break;
			case TargetType.FusionShield:
				i.hitFusionShield.Dispatch(ref hit);
				break;
			case TargetType.Environment:
				i.hitEnvironment.Dispatch(ref hit);
				break;
		}
	}

	Dictionary<int, ProjectileNode> _projectileNodes = new Dictionary<int, ProjectileNode>();
	/// <summary>
	/// One message object is overwritten by each hit, never allocated per shot.
	/// </summary>
	FireShotMessage _fireShotMessage = new FireShotMessage();
	FireMissCommand _fireMissCommand;
	TargetViewRegistry _targetViewRegistry;
	RigidbodyRegistry _rigidbodyRegistry;
	BoardService _boardService;
	TargetHierarchyMap _targetHierarchyMap;
	TargetRegistry _targetRegistry;
	CallbackRegistry _callbackRegistry;
	ShieldTargetRegistry _shieldTargetRegistry;
	CommandFactory2 _commandFactory;
}
