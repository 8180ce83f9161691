/*
 * Tracks a set of registered CubeHAR cubes and decides on each tick whether they should be active,
 * judging by the highest-level cube's speed and tilt. AddCube and RemoveCube keep that cube
 * current and restart the idle timer. Tick then activates or deactivates the whole group.
 * ApplyForces fires the active group, deactivates it and notifies the state listeners, and
 * forcesApplied stays set until ClearForcesApplied is called.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Svelto.Ticker;
using UnityEngine;

class ActiveCubeTracker : ITickable
{
	public void AddStateListener(Action listener)
	{
		StateChangedAction += listener;
	}

	public void RemoveStateListener(Action listener)
	{
		StateChangedAction -= listener;
	}

	/// <summary>
	/// Ties keep the earlier cube, because only a strictly higher level replaces it. Adding any
	/// cube restarts the idle timer, so Tick waits again before activating.
	/// </summary>
	public void AddCube(CubeHAR cube)
	{
		registeredCubes.Add(cube);
		if (cube.level > registeredCubesMaxLevel)
		{
			maxLevelCube = cube;
			registeredCubesMaxLevel = cube.level;
		}
		lastTimeUpdated = Time.time;
	}

	public void RemoveCube(CubeHAR cube)
	{
		registeredCubes.Remove(cube);
		if (registeredCubes.Count > 0)
		{
			FindHighestLevelCube();
		}
		else
		{
			maxLevelCube = null;
			registeredCubesMaxLevel = 0;
		}
		lastTimeUpdated = Time.time;
	}

	/// <summary>
	/// Rescans the whole list after a removal, since the removed cube may have been the highest;
	/// among equal levels the first in list order wins.
	/// </summary>
	void FindHighestLevelCube()
	{
		registeredCubesMaxLevel = 0; //reset
		foreach (CubeHAR cube in registeredCubes)
		{
			if (cube.level > registeredCubesMaxLevel)
			{
				maxLevelCube = cube;
				registeredCubesMaxLevel = cube.level;
			}
		}
	}

	/// <summary>
	/// The isActiveMode guard makes repeat calls from Tick harmless, so the sounds are posted only
	/// on the transition into active mode.
	/// </summary>
	private void ActivateCubes()
	{
		if (isActiveMode)
		{
			return;
		}
		if (maxLevelCube != null)
		{
			maxLevelCube.applyForces = true;
			EventManager.Instance.PostEvent("Bot_FlameCube_Stop", EventAction.PlaySound, null, maxLevelCube.gameObject);
			EventManager.Instance.PostEvent("Bot_FlameCube_Idle", EventAction.PlaySound, null, maxLevelCube.gameObject);
			foreach (CubeHAR cube in registeredCubes)
			{
				cube.Activate();
			}
		}
		isActiveMode = true;
	}

	public void DeactivateCubes()
	{
		if (!isActiveMode)
		{
			return;
		}
		if (maxLevelCube != null)
		{
			// stops flame sounds
			EventManager.Instance.PostEvent("Bot_FlameCube_Stop", EventAction.StopSound, null, maxLevelCube.gameObject);
			EventManager.Instance.PostEvent("Bot_FlameCube_Idle", EventAction.StopSound, null, maxLevelCube.gameObject);
		}
		foreach (CubeHAR cube in registeredCubes)
		{
			cube.Deactivate();
			cube.applyForces = false;
		}
		isActiveMode = false;
	}

	/// <summary>
	/// Does nothing without maxLevelCube; active mode can exist without it, because ActivateCubes
	/// sets the flag even when it is null.
	/// </summary>
	public void ApplyForces(bool hasExploded)
	{
		if (!isActiveMode || maxLevelCube == null)
		{
			return;
		}
		maxLevelCube.ApplyForces(hasExploded);
		forcesApplied = true;

		foreach (CubeHAR cube in registeredCubes)
		{
			cube.FireSFX(hasExploded);
		}

		// Deactivating before notifying means listeners already see the group inactive.
		DeactivateCubes();

		StateChangedAction();
	}

	public void StartCharge()
	{
		if (!isActiveMode || maxLevelCube == null)
		{
			return;
		}
		maxLevelCube.StartCharge();
	}

	public void Tick(float deltaSec)
	{
		if (maxLevelCube == null)
		{
			return;
		}
		// Movement faster than 0.5 units per second keeps pushing lastTimeUpdated forward, so the
		// idle clock only runs while the cube is nearly still.
		if (maxLevelCube.RB.velocity.magnitude > 0.5f)
		{
			lastTimeUpdated = Time.time;
			velocityCheck = true;
		}
		else
		{
			velocityCheck = false;
		}

		// A dot product above 0.5 means the cube's up axis is within 60 degrees of world up, so
		// the cube counts as roughly upright.
		if (Vector3.Dot(maxLevelCube.cacheRBT.up, Vector3.up) > 0.5f)
		{
			rotationCheck = true;
		}
		else
		{
			rotationCheck = false;
		}

		// Example: a still, upright cube activates after more than 5 s idle, while a still cube
		// tilted past 60 degrees activates after 2 s. Every other case, including any movement,
		// deactivates.
		if (Time.time - lastTimeUpdated > 5.0f && !velocityCheck)
		{
			ActivateCubes();
		}
		else if (Time.time - lastTimeUpdated > 2.0f && !velocityCheck && !rotationCheck)
		{
			ActivateCubes();
		}
		else
		{
			DeactivateCubes();
		}
	}

	public bool GetForcesApplied()
	{
		return forcesApplied;
	}

	public void ClearForcesApplied()
	{
		forcesApplied = false;
	}

	#region Private Variables
	private List<CubeHAR> registeredCubes = new List<CubeHAR>();
	private CubeHAR maxLevelCube = null;
	private float lastTimeUpdated = 0f;
	private bool velocityCheck = false;
	private bool rotationCheck = false;
	private bool isActiveMode = false;
	private int registeredCubesMaxLevel = 0;
	private bool forcesApplied = false;

	private Action StateChangedAction = () => { };
	#endregion
}
