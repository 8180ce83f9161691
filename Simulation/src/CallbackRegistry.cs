using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Simulation;
using UnityEngine;

/// <summary>
/// Works out which cubes of a machine a hit damages and by how much, turns that into the chunk
/// records a shot sends, and applies a received hit to a cube. Listeners hear each cube hit
/// before its health drops and may absorb part of it (an electroplate shield does).
/// </summary>
internal sealed class CallbackRegistry
{
	/// <summary>
	/// One hit on one cube: hitValue is the damage that arrives, actualHitValue the part a
	/// listener absorbed, timeStamp the battle time of the hit.
	/// </summary>
	internal sealed class CallbackArgs
	{
		public int hitValue;

		public int actualHitValue;

		public float timeStamp;

		public int ownerPlayerId;
	}

	private static readonly Byte3[] neighbourOffsets = new Byte3[]
	{
		new Byte3(1, 0, 0),
		new Byte3(255, 0, 0),
		new Byte3(0, 1, 0),
		new Byte3(0, 255, 0),
		new Byte3(0, 0, 1),
		new Byte3(0, 0, 255)
	};

	private Action<int, Cube, CallbackArgs> onCubeDamaged = delegate(int machineId, Cube cube, CallbackArgs args)
	{
	};

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCubeDamagedListener(Action<int, Cube, CallbackArgs> listener)
	{
		onCubeDamaged += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCubeDamagedListener(Action<int, Cube, CallbackArgs> listener)
	{
		onCubeDamaged -= listener;
	}

	/// <summary>
	/// The hit cube takes the damage up to its health. What is left over, scaled by the weapon's
	/// conducted ratio, is shared evenly among the cube's live neighbours on the grid, each again
	/// up to its health. A destroyed cube takes nothing.
	/// </summary>
	public Dictionary<Cube, int> ApplyDamageToCubes(Cube hitCube, int damage, IProjectileDamageStatsComponent stats, IWorldGrid grid, Rigidbody body, TargetType targetType)
	{
		Dictionary<Cube, int> damaged = new Dictionary<Cube, int>();
		if (hitCube == null || hitCube.IsDestroyed())
		{
			return damaged;
		}
		int taken = Math.Min(damage, hitCube.health);
		damaged.Add(hitCube, taken);
		int conducted = (int)((damage - taken) * stats.damageRatioConducted);
		if (conducted <= 0 || grid == null)
		{
			return damaged;
		}
		List<Cube> neighbours = new List<Cube>();
		for (int i = 0; i < neighbourOffsets.Length; i++)
		{
			Byte3 position = hitCube.gridPosition + neighbourOffsets[i];
			if (!grid.IsChunkLoaded(position))
			{
				continue;
			}
			Cube neighbour = grid.GetChunkData(position).GetOwner();
			if (neighbour != null && neighbour != hitCube && !neighbour.IsDestroyed() && !damaged.ContainsKey(neighbour) && !neighbours.Contains(neighbour))
			{
				neighbours.Add(neighbour);
			}
		}
		if (neighbours.Count == 0)
		{
			return damaged;
		}
		int share = conducted / neighbours.Count;
		for (int i = 0; i < neighbours.Count; i++)
		{
			int neighbourDamage = Math.Min(share, neighbours[i].health);
			if (neighbourDamage > 0)
			{
				damaged.Add(neighbours[i], neighbourDamage);
			}
		}
		return damaged;
	}

	/// <summary>
	/// One chunk record per damaged cube: the machine, the cube's grid position, the damage as its
	/// level; active when the cube outlives the hit.
	/// </summary>
	public void FindParentSafeCubes(int machineId, Dictionary<Cube, int> damagedCubes, ref List<ChunkInfo> results, TargetType targetType, IWorldGrid grid)
	{
		foreach (KeyValuePair<Cube, int> pair in damagedCubes)
		{
			ChunkInfo info = new ChunkInfo();
			info.Id = machineId;
			info.Position = pair.Key.gridPosition;
			info.Level = pair.Value;
			info.IsActive = pair.Value < pair.Key.health;
			results.Add(info);
		}
	}

	/// <summary>
	/// Applies a hit of hitValue to the cube. The listeners may absorb part of it first; the rest
	/// comes off the cube's health, which stops at zero.
	/// </summary>
	public void ApplyDamage(int machineId, Cube cube, int hitValue, bool isActive, float damage, int shooterIndex)
	{
		CallbackArgs args = new CallbackArgs();
		args.hitValue = hitValue;
		args.timeStamp = MachineRegistry.GetElapsedSeconds();
		args.ownerPlayerId = shooterIndex;
		onCubeDamaged(machineId, cube, args);
		cube.health = Math.Max(0, cube.health - (hitValue - args.actualHitValue));
	}
}
