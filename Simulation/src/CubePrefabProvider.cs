/*
 * Finds the cube object at a grid position in a player's view and caches each cube type's
 * simulation cube taken from its prefab. FindCubeObject first checks that the player has an entry
 * in the hierarchy map and that the mapped machine id is registered. Only then does it read the
 * player's grid view at the position. FindCubeObjectUnchecked reads the view directly, without
 * those checks. Both return null when the placement's owner is destroyed.
 */
using System;
using System.Collections.Generic;
using Svelto.Tasks;
using UnityEngine;

sealed class CubePrefabProvider
{
	/// <summary>
	/// Filled lazily by GetSimulationCube, with one entry per cube type; entries are never removed.
	/// </summary>
	Dictionary<CubeTypeID, GameObject> simulationCubes = new Dictionary<CubeTypeID, GameObject>();

	[Svelto.IoC.Inject]
	public CubeCatalog2 CubeData { private get; set;}
	[Svelto.IoC.Inject]
	public CubeCatalog CubeTypes { private get; set;}
	[Svelto.IoC.Inject]
	public TargetViewRegistry CubeService { private get; set;}
	[Svelto.IoC.Inject]
	public TargetRegistry2 CubeFactory { private get; set;}
	[Svelto.IoC.Inject]
	public TargetHierarchyMap Permissions { private get; set;}

	GameObject GetSimulationCube(CubeTypeID typeId)
	{
		// A cached type skips the prefab and component lookups below.
		if(simulationCubes.ContainsKey(typeId))
		{
			return simulationCubes[typeId];
		}

		GameObject prefab = CubeData.CubeTypeDataOf(typeId).prefab;
		CubeInstance component = prefab.GetComponent<CubeInstance>();
		GameObject simulationCube = component.simulationCube;
		simulationCubes.Add(typeId, simulationCube);

		return simulationCube;
	}

	public GameObject FindCubeObject(Byte3 position, int playerId)
	{
		if(!Permissions.Contains(TargetType.Player, playerId))
		{
			return null;
		}
        // The map's value for the player is used as the machine id for the registry check, but the
        // grid view below is still fetched by player id.
        int machineId = Permissions.GetValue(TargetType.Player, playerId);
		if(!CubeFactory.ContainsTarget(TargetType.Player, machineId))
		{
			return null;
		}
        IWorldGrid grid = CubeService.GetView(TargetType.Player, playerId);
        PlacementInfo placement = grid.GetChunkData(position);
		if(placement.GetOwner().IsDestroyed())
		{
			return null;
		}
		return placement.GetTarget();
	}

	/// <summary>
	/// No map or registry checks run here, so the caller must already know the player has a grid
	/// view.
	/// </summary>
	public GameObject FindCubeObjectUnchecked(Byte3 position, int playerId)
	{
        IWorldGrid grid = CubeService.GetView(TargetType.Player, playerId);
        PlacementInfo placement = grid.GetChunkData(position);

		if(placement.GetOwner().IsDestroyed())
		{
			return null;
		}
		return placement.GetTarget();
	}
}
