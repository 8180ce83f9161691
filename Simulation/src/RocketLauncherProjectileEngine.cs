/*
 * Moves rocket projectiles each physics tick, steering locked-on ones toward their target, and
 * turns range expiry and ray hits into splash damage. Nodes enter and leave through Add and
 * Remove, keyed by ID. PhysicsTick prepares the shared shot context for each projectile;
 * TickProjectile then moves it, and CheckRangeAndHit either deactivates it or lets the move stand.
 * A hit by a player- or AI-owned rocket runs ApplyExplosion, which gathers enemy targets per
 * target type, damages cubes, raises hit events on the node and sends damage or miss commands.
 * Scratch lists, ray, hit and message objects are fields reused for every projectile, so each call
 * overwrites the previous call's data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES;
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class RocketLauncherProjectileEngine : INodeEngine<INode>, INodeEngine, IDependencyAware, IWaitForFrameworkDestruction, IPhysicallyTickable
{
	/// <summary>
	/// One damage entry per machine: the cube the area solver reported for it and the damage
	/// computed from its distance.
	/// </summary>
	public struct DamageTarget
	{
		public Cube damageSource;

		public int damage;

		public int machineId;
	}

	[Inject]
	internal TargetViewRegistry MachineLocator
	{
		get
		{
			return this.machineLocator;
		}
		private set
		{
			this.machineLocator = value;
		}
	}

	[Inject]
	internal RigidbodyRegistry RigidbodyLookup
	{
		get
		{
			return this.rigidbodyLookup;
		}
		private set
		{
			this.rigidbodyLookup = value;
		}
	}

	[Inject]
	internal BoardService TargetLookup
	{
		get
		{
			return this.targetLookup;
		}
		private set
		{
			this.targetLookup = value;
		}
	}

	[Inject]
	internal TargetHierarchyMap PlayerIdResolver
	{
		get
		{
			return this.playerIdResolver;
		}
		private set
		{
			this.playerIdResolver = value;
		}
	}

	[Inject]
	internal TargetRegistry TeamRelation
	{
		get
		{
			return this.teamRelation;
		}
		private set
		{
			this.teamRelation = value;
		}
	}

	[Inject]
	internal TargetRegistry2 TargetValidator
	{
		get
		{
			return this.targetValidator;
		}
		private set
		{
			this.targetValidator = value;
		}
	}

	[Inject]
	internal CallbackRegistry DamageCalculator
	{
		get
		{
			return this.damageCalculator;
		}
		private set
		{
			this.damageCalculator = value;
		}
	}

	[Inject]
	internal CommandFactory2 DependencyBuilder
	{
		get
		{
			return this.dependencyBuilder;
		}
		private set
		{
			this.dependencyBuilder = value;
		}
	}

	[Inject]
	internal GameObjectPool ProjectilePool
	{
		get
		{
			return this.projectilePool;
		}
		private set
		{
			this.projectilePool = value;
		}
	}

	[Inject]
	internal CrosshairController2 EffectPool
	{
		get
		{
			return this.effectPool;
		}
		private set
		{
			this.effectPool = value;
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(RocketLauncherProjectileNode)
		};
	}

	public void Add(INode obj)
	{
		if (obj is RocketLauncherProjectileNode)
		{
			RocketLauncherProjectileNode rocketLauncherProjectileNode = obj as RocketLauncherProjectileNode;
			// Dictionary.Add throws ArgumentException if a node with the same ID is already
			// tracked.
			this.projectiles.Add(rocketLauncherProjectileNode.ID, rocketLauncherProjectileNode);
		}
	}

	public void Remove(INode obj)
	{
		if (obj is RocketLauncherProjectileNode)
		{
			RocketLauncherProjectileNode rocketLauncherProjectileNode = obj as RocketLauncherProjectileNode;
			int iD = rocketLauncherProjectileNode.ID;
			// Removing an ID that is not tracked does nothing.
			this.projectiles.Remove(iD);
		}
	}

	public RocketLauncherProjectileEngine(PlayerIdEventBus matchMessageService)
	{
		this.playerIdEventBus = matchMessageService;
		// Each player-id event releases locks on that player; the handler is removed again when
		// the framework is destroyed.
		this.playerIdEventBus.AddAction(new Action<int>(this.ReleaseLocksOnPlayer));
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		// Runs once after injection and builds the commands and both contexts, so PhysicsTick
		// depends on it having run first.
		this.fireWeaponCommand = this.DependencyBuilder.Build<FireWeaponCommand>();
		this.fireAtBaseCommand = this.DependencyBuilder.Build<FireWeaponAtBaseCommand>();
		this.fusionTowerDamageCommand = this.DependencyBuilder.Build<FusionTowerDamageCommand>();
		this.fireMissCommand = this.DependencyBuilder.Build<FireMissCommand>();
		// The area and shot contexts hold only registry references here; per-projectile owner data
		// is added later through ShotContext.Setup.
		this.areaContext.viewRegistry = this.MachineLocator;
		this.areaContext.boardService = this.TargetLookup;
		this.areaContext.rigidbodies = this.RigidbodyLookup;
		ShotRaycaster.ShotContext shotContext = new ShotRaycaster.ShotContext();
		shotContext.linking = this.TargetLookup;
		shotContext.players = this.TeamRelation;
		shotContext.playerMachineIdProvider = this.PlayerIdResolver;
		shotContext.machineIdLookup = this.MachineLocator;
		this.shotContext = shotContext;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Removal passes a new delegate built from the same method and target, which compares
		// equal to the one added in the constructor.
		this.playerIdEventBus.RemoveAction(new Action<int>(this.ReleaseLocksOnPlayer));
	}

	void IPhysicallyTickable.PhysicsTick(float fixedDeltaTime)
	{
		Dictionary<int, RocketLauncherProjectileNode>.Enumerator enumerator = this.projectiles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, RocketLauncherProjectileNode> current = enumerator.Current;
			IProjectileOwnerComponent projectileOwnerComponent = current.Value.projectileOwnerComponent;
			int ownerId = projectileOwnerComponent.ownerId;
			bool isAi = projectileOwnerComponent.isAi;
			string text;
			// The tag chosen from isEnemy goes to the raycast through Setup; the context is a
			// single field rewritten for each projectile before it ticks.
			if (projectileOwnerComponent.isEnemy)
			{
				text = ShotRaycaster.TeamTag;
			}
			else
			{
				text = ShotRaycaster.ShieldTag;
			}
			this.shotContext.Setup(ownerId, isAi, text);
			this.TickProjectile(current.Value, ref this.shotContext);
		}
	}

	private void ReleaseLocksOnPlayer(int playerId)
	{
		Dictionary<int, RocketLauncherProjectileNode>.Enumerator enumerator = this.projectiles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RocketLauncherProjectileNode value = enumerator.Current.Value;
			// Only the lock flag is cleared; ComputeNextPosition then moves the rocket along its
			// startDirection instead of its current facing.
			if (value.lockOnComponent.targetPlayerId == playerId)
			{
				value.lockOnComponent.hasAcquiredLock = false;
			}
		}
	}

	private void TickProjectile(RocketLauncherProjectileNode node, ref ShotRaycaster.ShotContext validationData)
	{
		if (!node.projectileAliveComponent.active)
		{
			return;
		}
		IProjectileTimeComponent projectileTimeComponent = node.projectileTimeComponent;
		IProjectileAliveComponent projectileAliveComponent = node.projectileAliveComponent;
		// Seconds since firing; it drives both the range check and the first-tick catch-up below.
		float num = Time.time - projectileTimeComponent.startTime;
		Transform transform = node.transformComponent.Transform;
		if (projectileAliveComponent.justFired)
		{
			IProjectileOwnerComponent projectileOwnerComponent = node.projectileOwnerComponent;
			IProjectileMovementStatsComponent projectileMovementStats = node.projectileMovementStats;
			// Cleared first so this catch-up runs only once per firing.
			projectileAliveComponent.justFired = false;
			Vector3 velocity = this.RigidbodyLookup.Get(TargetType.Player, projectileOwnerComponent.machineId).velocity;
			// Shifts the spawn point by how far the owner's machine would have moved since firing
			// at its current velocity, e.g. 0.05 s at 20 m/s forward moves it 1 m forward.
			projectileMovementStats.startPosition += num * velocity;
			transform.position = projectileMovementStats.startPosition;
			IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats = node.rocketLauncherProjectileStats;
			// Angular velocity stays zero unless there is a lock and a positive initial turn
			// speed.
			rocketLauncherProjectileStats.angularVelocity = Vector3.zero;
			if (node.lockOnComponent.hasAcquiredLock && rocketLauncherProjectileStats.initialRotationSpeedRad > 0f)
			{
				Vector3 position = node.lockOnComponent.targetTransform.position;
				Vector3 normalized = (position - transform.position).normalized;
				// The cross product's magnitude is the sine of the angle to the target, so a
				// target 90 degrees off gives 30 rad/s before the clamp below limits it to
				// initialRotationSpeedRad.
				Vector3 angularVelocity = Vector3.Cross(transform.forward, normalized) * 10f * 3f;
				rocketLauncherProjectileStats.angularVelocity = angularVelocity;
				if (rocketLauncherProjectileStats.angularVelocity.sqrMagnitude > rocketLauncherProjectileStats.initialRotationSpeedRad * rocketLauncherProjectileStats.initialRotationSpeedRad)
				{
					Vector3 normalized2 = rocketLauncherProjectileStats.angularVelocity.normalized;
					rocketLauncherProjectileStats.angularVelocity = normalized2 * rocketLauncherProjectileStats.initialRotationSpeedRad;
				}
			}
		}
		Vector3 vector = this.ComputeNextPosition(Time.deltaTime, num, transform, node);
		// When the projectile is deactivated the transform keeps the position set by CheckHit, or
		// its current one on range expiry, instead of taking the computed step.
		if (!this.CheckRangeAndHit(node, num, transform.position, vector, ref validationData))
		{
			transform.position = vector;
		}
	}

	private Vector3 ComputeNextPosition(float deltaTime, float passedTime, Transform pT, RocketLauncherProjectileNode node)
	{
		// Locked rockets advance along their forward after turning; unlocked ones advance along
		// the fixed startDirection whatever their facing.
		if (node.lockOnComponent.hasAcquiredLock)
		{
			if (this.TargetValidator.ContainsTarget(TargetType.Player, node.lockOnComponent.targetPlayerId))
			{
				IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats = node.rocketLauncherProjectileStats;
				Vector3 position = node.lockOnComponent.targetTransform.position;
				Vector3 normalized = (position - pT.position).normalized;
				// Desired angular velocity: axis toward the target, magnitude 10 times the sine of
				// the angle off target.
				Vector3 rhs = Vector3.Cross(pT.forward, normalized) * 10f;
				// Angular acceleration needed to reach the desired rate within this one step.
				Vector3 a = (rhs - rocketLauncherProjectileStats.angularVelocity) / deltaTime;
				// Acceleration is capped only while the desired rate exceeds the current one, so
				// slowing down is uncapped. Example: from rest, desired 10 rad/s and deltaTime
				// 0.02 need 500 rad/s², which a cap of 50 reduces, leaving 1 rad/s after this
				// step.
				if (rhs.sqrMagnitude > rocketLauncherProjectileStats.angularVelocity.sqrMagnitude && a.sqrMagnitude > rocketLauncherProjectileStats.maxRotationAccelerationRad * rocketLauncherProjectileStats.maxRotationAccelerationRad)
				{
					a = a.normalized * rocketLauncherProjectileStats.maxRotationAccelerationRad;
				}
				rocketLauncherProjectileStats.angularVelocity += a * deltaTime;
				// The axis is taken before the speed clamp; the clamp keeps the direction, so the
				// axis still matches.
				Vector3 normalized2 = rocketLauncherProjectileStats.angularVelocity.normalized;
				if (rocketLauncherProjectileStats.angularVelocity.sqrMagnitude > rocketLauncherProjectileStats.maxRotationSpeedRad * rocketLauncherProjectileStats.maxRotationSpeedRad)
				{
					rocketLauncherProjectileStats.angularVelocity = normalized2 * rocketLauncherProjectileStats.maxRotationSpeedRad;
				}
				// 57.29578 converts radians to degrees for Transform.Rotate.
				pT.Rotate(normalized2, rocketLauncherProjectileStats.angularVelocity.magnitude * deltaTime * 57.29578f, Space.World);
			}
			else
			{
				// The lock is dropped, but this tick still moves along the current forward.
				node.lockOnComponent.hasAcquiredLock = false;
			}
			Vector3 vector = pT.forward * node.projectileMovementStats.speed * deltaTime;
			return pT.position + vector;
		}
		Vector3 vector2 = node.projectileMovementStats.startDirection * node.projectileMovementStats.speed * deltaTime;
		return pT.position + vector2;
	}

	private bool CheckRangeAndHit(RocketLauncherProjectileNode node, float passedTime, Vector3 from, Vector3 to, ref ShotRaycaster.ShotContext validationData)
	{
		// Distance flown is estimated as elapsed time times speed, not the actual curved path;
		// e.g. 2 s at 50 m/s counts as 100 m against maxRange.
		float num = passedTime * node.projectileMovementStats.speed;
		if (num > node.projectileRangeComponent.maxRange)
		{
			// An expired rocket is deactivated without a hit test for this step.
			this.DeactivateProjectile(node);
			return true;
		}
		// Returns true whenever the projectile was deactivated, telling the caller not to apply
		// the move.
		bool flag = this.CheckHit(node, from, to, ref validationData);
		if (flag)
		{
			this.DeactivateProjectile(node);
			return true;
		}
		return false;
	}

	private void DeactivateProjectile(RocketLauncherProjectileNode node)
	{
		node.projectileAliveComponent.active = false;
		int iD = node.ID;
		// Listeners receive the projectile ID so they can reset it.
		node.projectileAliveComponent.resetProjectile.Dispatch(ref iD);
	}

	private bool CheckHit(RocketLauncherProjectileNode node, Vector3 from, Vector3 to, ref ShotRaycaster.ShotContext validationData)
	{
		Vector3 direction;
		float distance;
		this.SetupRay(from, to, out direction, out distance, ref this.rayData);
		// The hit result is preset to the ray start, with a normal facing back along the ray,
		// before the raycast runs.
		this.hitResult.hitPoint = from;
		this.hitResult.normal = -direction;
		if (ShotRaycaster.Raycast(ref this.rayData, ref this.rayData, ref validationData, ref this.hitResult))
		{
			// The transform is left at the impact point.
			node.transformComponent.Transform.position = this.hitResult.hitPoint;
			// Only rockets owned by the player or by AI apply the explosion; for any other owner
			// the hit still returns true and deactivates the rocket, with no damage, events or
			// commands.
			if (this.TeamRelation.IsPlayer(TargetType.Player, node.projectileOwnerComponent.ownerId) || node.projectileOwnerComponent.isAi)
			{
				// The explosion origin is the start position adjusted on the first tick, not the
				// current position.
				this.ApplyExplosion(node, node.projectileMovementStats.startPosition, ref this.hitResult);
			}
			return true;
		}
		return false;
	}

	private void ApplyExplosion(RocketLauncherProjectileNode node, Vector3 origin, ref HitResult hit)
	{
		Vector3 hitPoint = hit.hitPoint;
		Vector3 normal = hit.normal;
		this.areaInput.center = hitPoint;
		this.areaInput.radius = node.rocketLauncherProjectileStats.damageRadius;
		// The solver fills per-type dictionaries, keyed by target id, with everything within
		// damageRadius of the impact.
		this.areaResult = AreaDamageSolver.Solve(ref this.areaInput, ref this.areaContext, ref hit);
		// The three lists are reused fields and must be cleared, otherwise targets from an earlier
		// explosion would be damaged again.
		this.playerTargets.Clear();
		this.teamBaseTargets.Clear();
		this.fusionTowerTargets.Clear();
		if (this.areaResult.players.Count > 0)
		{
			this.CollectTargets(node.rocketLauncherProjectileStats, TargetType.Player, this.playerTargets, this.areaResult.players);
		}
		if (this.areaResult.fusionTowers.Count > 0)
		{
			this.CollectTargets(node.rocketLauncherProjectileStats, TargetType.FusionTower, this.fusionTowerTargets, this.areaResult.fusionTowers);
		}
		if (this.areaResult.teamBases.Count > 0)
		{
			this.CollectTargets(node.rocketLauncherProjectileStats, TargetType.TeamBase, this.teamBaseTargets, this.areaResult.teamBases);
		}
		// Each call does nothing for an empty list; player, fusion tower and base damage are sent
		// as separate commands.
		this.ProcessTargets(node, origin, hitPoint, normal, this.playerTargets, TargetType.Player);
		this.ProcessTargets(node, origin, hitPoint, normal, this.fusionTowerTargets, TargetType.FusionTower);
		this.ProcessTargets(node, origin, hitPoint, normal, this.teamBaseTargets, TargetType.TeamBase);
		// With no enemy in range, the ray hit alone is reported as a hit event and a miss command,
		// with flag set when a machine outside the player's group was struck.
		if (this.playerTargets.Count == 0 && this.fusionTowerTargets.Count == 0 && this.teamBaseTargets.Count == 0)
		{
			bool ownerIsPlayer = this.TeamRelation.IsPlayer(TargetType.Player, node.projectileOwnerComponent.ownerId);
			bool flag = false;
			if (TargetRules.IsMachine(hit.targetType))
			{
				int hitPlayerId = this.PlayerIdResolver.GetValue(hit.targetType, hit.hitTargetMachineId);
				flag = !this.TeamRelation.IsSameGroupAsPlayer(hit.targetType, hitPlayerId);
			}
			HitInfo hitInfo = new HitInfo(hit.targetType, node.weaponSubcategory.weaponSubCategory, false, true, hit.hitSelf, hitPoint, Quaternion.identity, normal, false, false, ownerIsPlayer, flag, null);
			this.DispatchHit(node, ref hitInfo);
			this.SendMiss(node, hitPoint, normal, true, hit.hitSelf, hit.targetType);
		}
	}

	private void ProcessTargets(RocketLauncherProjectileNode node, Vector3 origin, Vector3 hitPoint, Vector3 hitNormal, List<RocketLauncherProjectileEngine.DamageTarget> targets, TargetType type)
	{
		if (targets.Count > 0)
		{
			// hitChunks is shared, so it is cleared for each target type before that type's
			// damaged cubes are gathered.
			this.hitChunks.Clear();
			IProjectileDamageStatsComponent projectileDamageStats = node.projectileDamageStats;
			bool hitElectroplate = false;
			for (int i = 0; i < targets.Count; i++)
			{
				RocketLauncherProjectileEngine.DamageTarget target = targets[i];
				IWorldGrid targetView = this.MachineLocator.GetView(type, target.machineId);
				Rigidbody machineRigidbody = this.RigidbodyLookup.Get(type, target.machineId);
				// Checked before damage is applied, so the flag is set if any target's reported
				// cube still had health.
				if (target.damageSource.health > 0)
				{
					hitElectroplate = true;
				}
				// Damage starts at the reported cube; an empty result means no cube was damaged
				// and adds no chunks.
				Dictionary<Cube, int> dictionary = this.DamageCalculator.ApplyDamageToCubes(target.damageSource, target.damage, projectileDamageStats, targetView, machineRigidbody, type);
				if (dictionary.Count > 0)
				{
					this.DamageCalculator.FindParentSafeCubes(target.machineId, dictionary, ref this.hitChunks, type, targetView);
				}
			}
			bool ownerIsPlayer = this.TeamRelation.IsPlayer(TargetType.Player, node.projectileOwnerComponent.ownerId);
			bool flag = this.TeamRelation.IsSameGroupAsPlayer(TargetType.Player, node.projectileOwnerComponent.ownerId);
			// Every collected target is outside the player's group, so it is an enemy of the owner
			// exactly when the owner shares the player's group.
			HitInfo hitInfo = new HitInfo(type, node.weaponSubcategory.weaponSubCategory, !flag, true, false, hitPoint, Quaternion.identity, hitNormal, hitElectroplate, false, ownerIsPlayer, flag, null);
			this.DispatchHit(node, ref hitInfo);
			// SendDamage sends nothing if no chunks were collected, though the hit event above has
			// already been dispatched.
			this.SendDamage(this.hitChunks, hitPoint, type, origin, hitNormal, node);
		}
	}

	private void CollectTargets(IRocketLauncherProjectileStatsComponent stats, TargetType type, List<RocketLauncherProjectileEngine.DamageTarget> targets, Dictionary<int, AreaDamageSolver.AreaDamageEntry> collector)
	{
		// Cleared on each call, so entries are merged only within one target type.
		this.strongestTargets.Clear();
		Dictionary<int, AreaDamageSolver.AreaDamageEntry>.Enumerator enumerator = collector.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, AreaDamageSolver.AreaDamageEntry> current = enumerator.Current;
			int key = current.Key;
			int hitPlayerId = this.PlayerIdResolver.GetValue(type, key);
			// Targets in the player's group take no splash damage.
			if (!this.TeamRelation.IsSameGroupAsPlayer(type, hitPlayerId))
			{
				AreaDamageSolver.AreaDamageEntry value = current.Value;
				// With a zero or negative radius every target takes the rounded-up centre damage.
				int num = Mathf.CeilToInt(stats.centerDamage);
				if (stats.damageRadius > 0f)
				{
					// Linear falloff from centre to edge: centre 100, edge 20, radius 5 and
					// distance 2.5 give d 0.5 and 20 + 0.5 × 80 = 60; at distance 5 the damage is
					// 20.
					float d = 1f - value.distance / stats.damageRadius;
					num = Mathf.CeilToInt(stats.edgeDamage + d * (stats.centerDamage - stats.edgeDamage));
				}
				this.KeepStrongestHit(this.strongestTargets, key, num, value.cube);
			}
		}
		// Values are appended in dictionary order, not in any sorted order.
		targets.AddRange(this.strongestTargets.Values);
	}

	private void KeepStrongestHit(Dictionary<int, RocketLauncherProjectileEngine.DamageTarget> fetcher, int playerId, int damage, Cube lootPackage)
	{
		// Starting from 0 means a computed damage of 0 or below is never stored, so such targets
		// are skipped.
		int num = 0;
		RocketLauncherProjectileEngine.DamageTarget existing;
		if (fetcher.TryGetValue(playerId, out existing))
		{
			num = existing.damage;
		}
		// An existing entry for the same id is replaced only by strictly higher damage.
		if (damage > num)
		{
			fetcher[playerId] = new RocketLauncherProjectileEngine.DamageTarget
			{
				machineId = playerId,
				damageSource = lootPackage,
				damage = damage
			};
		}
	}

	private void DispatchHit(RocketLauncherProjectileNode node, ref HitInfo hit)
	{
		IHitSomethingComponent hitSomethingComponent = node.hitSomethingComponent;
		// Base and tower hits on enemies raise hitProtonium and then hitEnvironment; player hits
		// are checked in the order self, electroplate, enemy, and an ally hit falls through to
		// hitEnvironment.
		switch (hit.targetType)
		{
		case TargetType.TeamBase:
		case TargetType.FusionTower:
			if (hit.targetIsEnemy)
			{
				hitSomethingComponent.hitProtonium.Dispatch(ref hit);
			}
			hitSomethingComponent.hitEnvironment.Dispatch(ref hit);
			break;
		case TargetType.FusionShield:
			hitSomethingComponent.hitFusionShield.Dispatch(ref hit);
			break;
		case TargetType.Player:
			if (hit.hitSelf)
			{
				hitSomethingComponent.hitSelf.Dispatch(ref hit);
			}
			else if (hit.hitElectroplate)
			{
				hitSomethingComponent.hitShield.Dispatch(ref hit);
			}
			else if (!hit.hitAlly)
			{
				hitSomethingComponent.hitEnemy.Dispatch(ref hit);
			}
			else
			{
				hitSomethingComponent.hitEnvironment.Dispatch(ref hit);
			}
			break;
		default:
			hitSomethingComponent.hitEnvironment.Dispatch(ref hit);
			break;
		}
	}

	private void SetupRay(Vector3 from, Vector3 to, out Vector3 direction, out float distance, ref ShotRaycaster.RayData raycast)
	{
		direction = to - from;
		distance = direction.magnitude;
		direction /= distance;
		raycast.origin = from;
		raycast.direction = direction;
		raycast.distance = distance;
	}

	internal void SortCandidates(ref List<ChunkInfo> targets)
	{
		// The comparison delegate is created once and cached in a static field, so sorting does
		// not allocate a new delegate on every call.
		if (RocketLauncherProjectileEngine.idComparison == null)
		{
			RocketLauncherProjectileEngine.idComparison = new Comparison<ChunkInfo>(RocketLauncherProjectileEngine.CompareById);
		}
		targets.Sort(RocketLauncherProjectileEngine.idComparison);
	}

	private void SendDamage(List<ChunkInfo> targets, Vector3 hitPoint, TargetType targetType, Vector3 origin, Vector3 hitNormal, RocketLauncherProjectileNode node)
	{
		if (targets.Count == 0)
		{
			return;
		}
		// Sorting by Id makes the lowest-Id chunk the reference point for the offset below.
		this.SortCandidates(ref targets);
		ChunkInfo chunk = targets[0];
		Rigidbody machineRigidbody = this.RigidbodyLookup.Get(targetType, chunk.Id);
		Vector3 b = VoxelMath.GetWorldPosition(chunk.Position, machineRigidbody, targetType);
		// The hit point relative to that chunk's world position, passed on in the damage data.
		Vector3 vector = hitPoint - b;
		// damageData is one reused instance, refilled for each command.
		this.damageData.Fill(origin, hitPoint, vector, hitNormal, node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory, targets, MachineRegistry.GetElapsedSeconds());
		this.ExecuteDamageCommand(targetType, this.damageData);
	}

	private void ExecuteDamageCommand(TargetType targetType, DamageData projectileHit)
	{
		// Target types other than player, base and tower send no command.
		switch (targetType)
		{
		case TargetType.Player:
			this.fireWeaponCommand.Inject(projectileHit).Execute();
			break;
		case TargetType.TeamBase:
			this.fireAtBaseCommand.Inject(projectileHit).Execute();
			break;
		case TargetType.FusionTower:
			this.fusionTowerDamageCommand.Inject(projectileHit).Execute();
			break;
		}
	}

	private void SendMiss(RocketLauncherProjectileNode node, Vector3 hitPoint, Vector3 hitNormal, bool hitEnvironment, bool hitSelf, TargetType hitType)
	{
		// shotMessage is reused; CopyShotData overwrites it before each miss command.
		this.shotMessage.CopyShotData(node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory, hitPoint, hitNormal, hitEnvironment, hitSelf, hitType);
		this.fireMissCommand.Inject(this.shotMessage);
		this.fireMissCommand.Execute();
	}

	private static int CompareById(ChunkInfo a, ChunkInfo b)
	{
		return a.Id.CompareTo(b.Id);
	}

	/// <summary>
	/// Tracked projectiles by node ID; 200 is only the initial capacity.
	/// </summary>
	private Dictionary<int, RocketLauncherProjectileNode> projectiles = new Dictionary<int, RocketLauncherProjectileNode>(200);

	private FireWeaponCommand fireWeaponCommand;

	private FireMissCommand fireMissCommand;

	private FireWeaponAtBaseCommand fireAtBaseCommand;

	private FusionTowerDamageCommand fusionTowerDamageCommand;

	private FireShotMessage shotMessage = new FireShotMessage();

	private DamageData damageData = new DamageData();

	private AreaDamageSolver.AreaDamageInput areaInput = default(AreaDamageSolver.AreaDamageInput);

	private AreaDamageSolver.AreaDamageResult areaResult;

	private AreaDamageSolver.AreaDamageContext areaContext = default(AreaDamageSolver.AreaDamageContext);

	/// <summary>
	/// Scratch target lists reused by every explosion; the capacities are only initial sizes.
	/// </summary>
	private List<RocketLauncherProjectileEngine.DamageTarget> playerTargets = new List<RocketLauncherProjectileEngine.DamageTarget>(30);

	private List<RocketLauncherProjectileEngine.DamageTarget> teamBaseTargets = new List<RocketLauncherProjectileEngine.DamageTarget>(30);

	private List<RocketLauncherProjectileEngine.DamageTarget> fusionTowerTargets = new List<RocketLauncherProjectileEngine.DamageTarget>(30);

	private Dictionary<int, RocketLauncherProjectileEngine.DamageTarget> strongestTargets = new Dictionary<int, RocketLauncherProjectileEngine.DamageTarget>(10);

	private ShotRaycaster.ShotContext shotContext;

	private ShotRaycaster.RayData rayData = default(ShotRaycaster.RayData);

	private HitResult hitResult = default(HitResult);

	private List<ChunkInfo> hitChunks = new List<ChunkInfo>(100);

	private TargetViewRegistry machineLocator;

	private RigidbodyRegistry rigidbodyLookup;

	private BoardService targetLookup;

	private TargetHierarchyMap playerIdResolver;

	private TargetRegistry teamRelation;

	private TargetRegistry2 targetValidator;

	private CallbackRegistry damageCalculator;

	private CommandFactory2 dependencyBuilder;

	private GameObjectPool projectilePool;

	private CrosshairController2 effectPool;

	private PlayerIdEventBus playerIdEventBus;

	/// <summary>
	/// Shared by all instances and built on first use in SortCandidates.
	/// </summary>
	private static Comparison<ChunkInfo> idComparison;
}
