/*
 * Drives a cube's legs each physics step. Gravity updates every leg at once through an animator
 * bound to the first Rigidbody found under the root. Stepping refreshes, moves and places each
 * visible leg.
 */
using System;
using UnityEngine;

internal sealed class CubeLegsController : LegFootPlacer
{
  public CubeLegsController (GameObject root)
  {
    Rigidbody componentInChildren = root.GetComponentInChildren<Rigidbody>();
    this.legRegistry = new CubeLegAnimator(componentInChildren.gameObject);
  }

  public override void ApplyGravity (float clampedDeltaTime)
  {
    if (this.legs.Count <= 0)
    {
      return;
    }
    this.legRegistry.UpdateLegs(clampedDeltaTime);
  }

  public override void ApplyStep (float clampedDeltaTime)
  {
    if (this.legs.Count <= 0)
    {
      return;
    }
    for (int i = 0; i < this.legs.Count; i++)
    {
      Simulation.CubeLeg cubeLeg = this.legs[i];
      // Legs with no transform, and hidden legs, are skipped; the rest refresh their cached values
      // before the velocity and foot updates.
      if (cubeLeg.T == null)
      {
        continue;
      }
      if (!cubeLeg.isHidden)
      {
        cubeLeg.UpdateCachedValues();
        this.UpdateLegVelocity(cubeLeg, clampedDeltaTime);
        this.PlaceFoot(cubeLeg, clampedDeltaTime);
      }
    }
  }
}
