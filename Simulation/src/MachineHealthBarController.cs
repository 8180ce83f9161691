/*
 * Keeps the health tint of machine cubes current. After injection it subscribes to team-added and
 * entities-added events on the event hub and to added and removed events on the target dispatcher,
 * and OnFrameworkDestroyed unsubscribes those same four handlers. Every event ends in
 * UpdateCubeColors, which sets a health fraction on the color updater of each non-batchable cube.
 * Team and target events find the grid through the stored player id and its registered view, while
 * entities-added uses the injected MachineViewPool grid directly.
 */
using Svelto.DataStructures;
using System;

internal sealed class MachineHealthBarController : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
	private EntityEventHub machineEventBus;

	private TargetHierarchyMap machineDatabase;

	private EntityDispatcher targetDamageEvents;

	private TargetViewRegistry machinePartLookup;

	private IWorldGrid machineViewPool;

	public MachineHealthBarController()
	{
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		MachineEventBus.SubscribeTeamAddedPlain(new System.Action<int, int, FasterList<Cube>>(UpdateMachineHealth));
		MachineEventBus.SubscribeEntitiesAddedPlain(new System.Action<int, FasterList<Cube>>(OnEntitiesAdded));
		TargetDamageEvents.AddAddedHandler(new System.Action<int, int, FasterList<Cube>, TargetType>(OnTargetEntitiesChanged));
		TargetDamageEvents.AddRemovedHandler(new System.Action<int, int, FasterList<Cube>, TargetType>(OnTargetEntitiesChanged));
	}

	[Svelto.IoC.Inject]
	internal EntityEventHub MachineEventBus
	{
		private get
		{
			return machineEventBus;
		}
		set
		{
			machineEventBus = value;
		}
	}

	[Svelto.IoC.Inject]
	internal TargetHierarchyMap MachineDatabase
	{
		private get
		{
			return machineDatabase;
		}
		set
		{
			machineDatabase = value;
		}
	}

	[Svelto.IoC.Inject]
	internal EntityDispatcher TargetDamageEvents
	{
		private get
		{
			return targetDamageEvents;
		}
		set
		{
			targetDamageEvents = value;
		}
	}

	[Svelto.IoC.Inject]
	internal TargetViewRegistry MachinePartLookup
	{
		private get
		{
			return machinePartLookup;
		}
		set
		{
			machinePartLookup = value;
		}
	}

	[Svelto.IoC.Inject]
	internal IWorldGrid MachineViewPool
	{
		private get
		{
			return machineViewPool;
		}
		set
		{
			machineViewPool = value;
		}
	}

	private void OnTargetEntitiesChanged(int teamId, int machineId, FasterList<Cube> cubes, TargetType targetType)
	{
		UpdateMachineHealth(teamId, machineId, cubes);
	}

	private void UpdateMachineHealth(int teamId, int machineId, FasterList<Cube> cubes)
	{
		// The lookup always uses TargetType.Player, whatever target type the event carried.
		int storedId = MachineDatabase.GetStored(TargetType.Player, machineId);
		IWorldGrid grid = MachinePartLookup.GetView(TargetType.Player, storedId);
		UpdateCubeColors(grid, cubes);
	}

	private void UpdateCubeColors(IWorldGrid grid, FasterList<Cube> cubes)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			Cube cube = cubes[i];
			// Batchable cubes are skipped and get no health value here.
			if (!cube.GetPersistentCubeData().isBatchable)
			{
				UnityEngine.GameObject cubeObject = grid.GetChunkObject(cube.gridPosition);
				float health = (float)cube.health / (float)cube.maxHealth;
				// Any damage caps the shown value at 0.8, so even a slight hit looks damaged: 95
				// of 100 shows 0.8, 50 of 100 shows 0.5, and only full health shows 1.
				if (health < 1f)
				{
					health = System.Math.Min(health, 0.8f);
				}
				cubeObject.GetComponent<Simulation.MachinePartColorUpdater>().SetHealth(health);
			}
		}
	}

	private void OnEntitiesAdded(int machineId, FasterList<Cube> cubes)
	{
		UpdateCubeColors(MachineViewPool, cubes);
	}

	public void OnFrameworkDestroyed()
	{
		MachineEventBus.UnsubscribeTeamAddedPlain(new System.Action<int, int, FasterList<Cube>>(UpdateMachineHealth));
		MachineEventBus.UnsubscribeEntitiesAddedPlain(new System.Action<int, FasterList<Cube>>(OnEntitiesAdded));
		TargetDamageEvents.RemoveAddedHandler(new System.Action<int, int, FasterList<Cube>, TargetType>(OnTargetEntitiesChanged));
		TargetDamageEvents.RemoveRemovedHandler(new System.Action<int, int, FasterList<Cube>, TargetType>(OnTargetEntitiesChanged));
	}
}
