using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Checks whether a world position lies within a squared distance of a player's stored bounds box,
/// measured in that player's local space.
/// </summary>
internal sealed class PlayerMovementValidator
{
  private PositionMap positionMap;
  private TargetPositionCache targetPositions;
  private Dictionary<int, WaypointData> entries = new Dictionary<int, WaypointData>();

  [Inject]
  public PositionMap ActorPositions
  {
    private get
    {
      return this.positionMap;
    }
    set
    {
      this.positionMap = value;
    }
  }

  [Inject]
  public TargetPositionCache PlayerTransforms
  {
    private get
    {
      return this.targetPositions;
    }
    set
    {
      this.targetPositions = value;
    }
  }

  public void AddPath(int a, IEnumerable<OrientationCodec> b)
  {
    WaypointData waypointData = new WaypointData();
    waypointData.Points = VoxelMath.GetBoundsFromMatchingTransformPrefab(b, TargetType.Player);
    // Dictionary.Add throws if a path already exists for the same id. Every later lookup throws
    // KeyNotFoundException for an id never added.
    this.entries.Add(a, waypointData);
  }

  public bool IsWithinRange(int a, Vector3 b, float g)
  {
    Vector3 point = this.ToLocalSpace(a, b);
    Vector3[] boundsAvailable = this.GetLocalBounds(a);
    return this.IsWithinRange(a, point, g, boundsAvailable);
  }

  private Vector3 ToLocalSpace(int a, Vector3 b)
  {
    // The world reference point is the player position plus the rotated actor offset. Applying the
    // inverse rotation brings the point into local axes.
    Vector3 vector3 = this.PlayerTransforms.GetPosition(TargetType.Player, a) + this.PlayerTransforms.GetRotation(TargetType.Player, a) * this.ActorPositions.GetPosition(a);
    return Quaternion.Inverse(this.PlayerTransforms.GetRotation(TargetType.Player, a)) * (b - vector3);
  }

  private Vector3[] GetLocalBounds(int a)
  {
    Vector3[] extremes = new Vector3[2];
    // Only the first two points are used, as the min and max corners. They are shifted by the
    // actor offset so they share the local origin with the point.
    Array.Copy(this.entries[a].Points, extremes, 2);
    Vector3 playerOffset = this.ActorPositions.GetPosition(a);
    for (int index = 0; index < extremes.Length; ++index)
      extremes[index] -= playerOffset;
    return extremes;
  }

  /// <summary>
  /// This is the squared distance from the point to the box, with zero inside it. `g` is compared
  /// as a squared range. For example, with a box x 0..1 and a point at x=3, num=4, which is within
  /// range only if g&gt;=4.
  /// </summary>
  private bool IsWithinRange(int a, Vector3 b, float g, Vector3[] r)
  {
    float num = 0.0f;
    if (b.x < r[0].x)
      num += this.Square(b.x - r[0].x);
    else if (b.x > r[1].x)
      num += this.Square(b.x - r[1].x);
    if (b.y < r[0].y)
      num += this.Square(b.y - r[0].y);
    else if (b.y > r[1].y)
      num += this.Square(b.y - r[1].y);
    if (b.z < r[0].z)
      num += this.Square(b.z - r[0].z);
    else if (b.z > r[1].z)
      num += this.Square(b.z - r[1].z);
    return num <= g;
  }

  private float Square(float a)
  {
    return a * a;
  }

  public void Deactivate(int a)
  {
    this.DisableEntry(a);
  }

  private void DisableEntry(int a)
  {
    // Only the flag is cleared. The entry stays in the dictionary and IsWithinRange does not
    // consult IsActive.
    this.entries[a].IsActive = false;
  }
}
