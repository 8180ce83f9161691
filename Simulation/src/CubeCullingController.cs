/*
 * Hides cubes that do not fit a clock-cycle budget and shows them again when the budget allows.
 * Budget events set a current cap and a pending cap. When the pending cap exceeds the current one,
 * purgeCubes walks the cube graph breadth-first from a root cube, keeps the cubes whose summed
 * cost fits the cap, and toggles the visibility of the rest through the visibility service. Hidden
 * cubes are tracked in purgedCubes, which chunk-unload and refresh events also consult, and which
 * callers can read or clear.
 */
using Svelto.DataStructures;
using Svelto.IoC;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

sealed class CubeCullingController : IDependencyAware
{
  [Inject]
  public IUintEventSource BudgetEvents { private get; set; }

  [Inject]
  public IWorldGrid CubeViews { private get; set; }

  [Inject]
  public CubeCatalog CostTable { private get; set; }

  [Inject]
  public CubeVisibilityService Visibility { private get; set; }

  [Inject]
  public CubeSetEventSource CubeSetEvents { private get; set; }

  [Inject]
  public ICubeWorldInteractions Metadata { private get; set; }

  /// <summary>
  /// This is the current budget, set by CPU power events; purgeCubes compares summed cube costs
  /// against it.
  /// </summary>
  uint clockCyclesCap;
  uint pendingClockCyclesCap;
  HashSet<Cube> purgedCubes = new HashSet<Cube>();
  List<Cube> reusableResultHolder = new List<Cube>();

  void IDependencyAware.OnDependenciesInjected()
  {
    BudgetEvents.AddCPUPowerListener(
      cap =>
      {
        if (cap != clockCyclesCap)
        {
          clockCyclesCap = cap;

          // A pending cap above the new cap triggers a re-cull; otherwise every hidden cube is
          // shown again and the hidden set is emptied.
          if (pendingClockCyclesCap > cap)
          {
            purgeCubes();
          }
          else
          {
            reincarnatePurgedCubes();
          }
        }
      });

    // Only records the pending cap, so the next CPU power event or refresh compares against it.
    BudgetEvents.AddCPULoadListener(
      cap =>
      {
        if (cap != pendingClockCyclesCap)
        {
          pendingClockCyclesCap = cap;
        }
      });

    CubeViews.AddChunkUnloadedListener(
      (gridPosition, placement) =>
      {
        // While cubes are hidden, an unloaded chunk whose owner was hidden is simply dropped from
        // the set, and unloading a visible cube re-runs the cull.
        if (purgedCubes.Count > 0)
        {
          if (!purgedCubes.Remove(placement.GetOwner()))
          {
            purgeCubes();
          }
        }
      });

    CubeSetEvents.AddRefreshedListener(
      cubes =>
      {
        if (pendingClockCyclesCap > clockCyclesCap)
        {
          purgeCubes();
        }
      });
  }

  public bool HasHiddenCubes()
  {
    return purgedCubes.Count > 0;
  }

  public ReadOnlyCollection<Cube> GetHiddenCubes()
  {
    // Returns a view over one shared list that is refilled on each call, so an earlier result
    // changes when this is called again.
    reusableResultHolder.Clear();
    reusableResultHolder.AddRange(purgedCubes);
    return reusableResultHolder.AsReadOnly();
  }

  public void ClearHiddenCubes()
  {
    purgedCubes.Clear();
  }

  void purgeCubes()
  {
    Queue<Cube> queue = new Queue<Cube>();
    HashSet<Cube> cubesThatFit = new HashSet<Cube>();

    Cube rootCube = findRootCube();
    if (rootCube == null)
    {
      return;
    }

    uint remainingClockCycles = 0;
    queue.Enqueue(rootCube);

    // Because remainingClockCycles never exceeds the cap, the second test stops the walk only once
    // the budget is exactly spent.
    while (queue.Count > 0 && clockCyclesCap - remainingClockCycles > 0)
    {
      Cube currentCube = queue.Dequeue();

      CubeTypeID cubeTypeID = currentCube.GetPersistentCubeData().cubeType;

      uint cubeClockCycleCost = CostTable.GetCostForCubeType(cubeTypeID);

      // A cube that does not fit is dropped and its children are not queued, though cubes queued
      // later may still fit. For example, with a cap of 10 and costs 4, 5 and 3 in that order, the
      // cubes costing 4 and 5 are kept (total 9) and the 3 is skipped because 12 exceeds 10.
      if (remainingClockCycles + cubeClockCycleCost <= clockCyclesCap)
      {
        cubesThatFit.Add(currentCube);
        remainingClockCycles += cubeClockCycleCost;

        FasterList<BuildingNode> faceConnections =
          currentCube.GetNode().GetChildren();

        for (int i = 0; i < faceConnections.Count; ++i)
        {
          Cube cube = faceConnections[i].GetElement();
          if (!cubesThatFit.Contains(cube) && !queue.Contains(cube))
          {
            queue.Enqueue(cube);
          }
        }
      }
    }

    // Only dirty entities that have a chunk object are reconciled: newly unfit cubes are hidden
    // and recorded, and previously hidden cubes that now fit are shown and forgotten.
    HashSet<Cube> cubesToCheck = CubeViews.GetDirtyEntities();

    foreach (Cube cube in cubesToCheck)
    {
      GameObject tempGameObject = CubeViews.GetChunkObject(cube.gridPosition);

      if (tempGameObject != null)
      {
        bool toPurge = !cubesThatFit.Contains(cube);

        //== purged cube did not exist before
        if (toPurge && !purgedCubes.Contains(cube))
        {
          purgedCubes.Add(cube);

          Visibility.SetVisible(tempGameObject, false);
        }
        //== purged cube existed before
        else if (!toPurge && purgedCubes.Contains(cube))
        {
          purgedCubes.Remove(cube);

          Visibility.SetVisible(tempGameObject, true);
        }
      }
    }
  }

  void reincarnatePurgedCubes()
  {
    foreach (Cube cube in purgedCubes)
    {
      GameObject tempGameObject = CubeViews.GetChunkObject(cube.gridPosition);
      if (tempGameObject != null)
      {
        Visibility.SetVisible(tempGameObject, true);
      }
    }
    purgedCubes.Clear();
  }

  Cube findRootCube()
  {
    // FirstOrDefault on a hash set has no defined order, so the root is whichever dirty cube
    // enumerates first. An empty set yields null, and purgeCubes then returns without changing
    // anything.
    Cube rootCube = CubeViews.GetDirtyEntities().FirstOrDefault();
    return rootCube;
  }
}
