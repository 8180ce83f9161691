/*
 * Hides a player's vehicle on command after spawning cube effects from the cubes its hitbox view
 * returns. Inject supplies the player ID, and Execute uses it to look up the machine ID, its
 * rigidbody, transform and view.
 */
using System.Collections.Generic;
using System.Linq;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class ApplyLayoutCommand : IInjectableCommand<int>, ICommand
{
	private TargetHierarchyMap targetLocator;

	private BoardService targetRegistry;

	private RigidbodyRegistry targetPhysics;

	private ComponentAssignService targetPresenter;

	private TargetViewRegistry targetHitboxes;

	private CubeEffectsController hitEffectApplier;

	private TargetRegistry impactEffectFactory;

	private IMachineTeleportAudio teleportAudio;

	/// <summary>
	/// Stays -1 until Inject runs, so Inject must be called before Execute.
	/// </summary>
	private int playerId = -1;

	[Inject]
	internal TargetHierarchyMap TargetLocator
	{
		private get
		{
			return targetLocator;
		}
		set
		{
			targetLocator = value;
		}
	}

	[Inject]
	internal BoardService TargetRegistry
	{
		private get
		{
			return targetRegistry;
		}
		set
		{
			targetRegistry = value;
		}
	}

	[Inject]
	internal RigidbodyRegistry TargetPhysics
	{
		private get
		{
			return targetPhysics;
		}
		set
		{
			targetPhysics = value;
		}
	}

	[Inject]
	internal ComponentAssignService TargetPresenter
	{
		private get
		{
			return targetPresenter;
		}
		set
		{
			targetPresenter = value;
		}
	}

	[Inject]
	internal TargetViewRegistry TargetHitboxes
	{
		private get
		{
			return targetHitboxes;
		}
		set
		{
			targetHitboxes = value;
		}
	}

	[Inject]
	internal CubeEffectsController HitEffectApplier
	{
		private get
		{
			return hitEffectApplier;
		}
		set
		{
			hitEffectApplier = value;
		}
	}

	[Inject]
	internal TargetRegistry ImpactEffectFactory
	{
		private get
		{
			return impactEffectFactory;
		}
		set
		{
			impactEffectFactory = value;
		}
	}

	[Inject]
	internal IMachineTeleportAudio TeleportAudio
	{
		private get
		{
			return teleportAudio;
		}
		set
		{
			teleportAudio = value;
		}
	}

	/// <summary>
	/// Stores the player ID and returns this same command, so the caller can chain Execute.
	/// </summary>
	public ICommand Inject(int dependency)
	{
		playerId = dependency;
		return this;
	}

	public void Execute()
	{
		HideMachine(playerId);
	}

	/// <summary>
	/// The player ID maps to a stored machine ID, and the physics, transform and view lookups use
	/// that machine ID. The effects call still receives the player ID.
	/// </summary>
	private void HideMachine(int player)
	{
		int machineId = TargetLocator.GetStored(TargetType.Player, player);
		Rigidbody vehicleRigidbody = TargetPhysics.Get(TargetType.Player, machineId);
		Transform transform = TargetRegistry.GetRegisteredObject(TargetType.Player, machineId).transform;
		Transform transform2 = GameObjectUtils.GetRootObject(transform).transform;
		IWorldGrid worldGrid = TargetHitboxes.GetView(TargetType.Player, machineId);
		HashSet<Cube> hashSet = worldGrid.GetDirtyEntities();
		// Cube effects are spawned only when the set is non-empty. The vehicle is hidden either
		// way.
		if (hashSet.Count > 0)
		{
			// Copies the set into a list presized to its count, the form that SpawnCubeEffects
			// takes.
			Svelto.DataStructures.FasterList<Cube> targetNodesToTeleport = new Svelto.DataStructures.FasterList<Cube>(hashSet.Count);
			targetNodesToTeleport.AddRange(hashSet.ToArray());
			HitEffectApplier.SpawnCubeEffects(targetNodesToTeleport, vehicleRigidbody, TargetType.Player, player);
		}
		// Deactivates the root object above the vehicle's transform, not just the transform
		// itself. This happens after the rigidbody has been handed to SpawnCubeEffects.
		transform2.gameObject.SetActive(false);
	}
}
