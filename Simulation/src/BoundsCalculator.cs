/*
 * Static geometry helpers for a cube grid. They convert between cube faces and unit axis
 * directions, either exactly or by nearest axis within a tolerance. They also compute axis-aligned
 * bounds and a centre from transform positions, and supply comparison functions for sorting
 * transforms, components and raycast hits. Further helpers find the cube at a grid position and
 * the neighbour position across a face after applying an orientation.
 */
using Svelto.DataStructures;
using System;
using UnityEngine;

internal static class BoundsCalculator
{
  /// <summary>
  /// This is the minimum dot product with an axis for a direction to count as that face; acos(0.95)
  /// is about 18 degrees.
  /// </summary>
  private const float AlignmentThreshold = 0.95f;

  /// <summary>
  /// Any face without a listed direction, including Other, throws.
  /// </summary>
  public static Int3 FaceToDirection(CubeFace face)
  {
    switch (face)
    {
      case CubeFace.Up:
        return Int3.up;
      case CubeFace.Down:
        return Int3.down;
      case CubeFace.Front:
        return Int3.forward;
      case CubeFace.Back:
        return Int3.back;
      case CubeFace.Right:
        return Int3.right;
      case CubeFace.Left:
        return Int3.left;
      default:
        throw new Exception(ResourceStrings.Lookup(-700058868));
    }
  }

  /// <summary>
  /// Throws instead of returning Other when the direction is not within the threshold of any axis.
  /// </summary>
  public static CubeFace DirectionToFace(Vector3 direction)
  {
    CubeFace face = DirectionToFaceOrOther(direction);
    if (face == CubeFace.Other)
      throw new Exception(ResourceStrings.Lookup(-700058775));
    return face;
  }

  /// <summary>
  /// Requires an exact unit axis: (0,2,0) or (1,1,0) throws.
  /// </summary>
  public static CubeFace DirectionToFace(Int3 direction)
  {
    if (direction == Int3.back)
      return CubeFace.Back;
    if (direction == Int3.forward)
      return CubeFace.Front;
    if (direction == Int3.left)
      return CubeFace.Left;
    if (direction == Int3.right)
      return CubeFace.Right;
    if (direction == Int3.up)
      return CubeFace.Up;
    if (direction == Int3.down)
      return CubeFace.Down;
    throw new Exception(ResourceStrings.Lookup(-700058775));
  }

  /// <summary>
  /// The axes are tested in the order up, forward, right. For example, (0.1,1,0) normalizes to a
  /// dot of about 0.995 with up and returns Up, while (1,1,0) gives about 0.707 on two axes and
  /// returns Other. A zero vector normalizes to zero and also yields Other.
  /// </summary>
  public static CubeFace DirectionToFaceOrOther(Vector3 direction)
  {
    Vector3 normalized = direction.normalized;
    float dot = Vector3.Dot(normalized, Vector3.up);
    if (dot > AlignmentThreshold)
      return CubeFace.Up;
    if (dot < -AlignmentThreshold)
      return CubeFace.Down;
    dot = Vector3.Dot(normalized, Vector3.forward);
    if (dot > AlignmentThreshold)
      return CubeFace.Front;
    if (dot < -AlignmentThreshold)
      return CubeFace.Back;
    dot = Vector3.Dot(normalized, Vector3.right);
    if (dot > AlignmentThreshold)
      return CubeFace.Right;
    if (dot < -AlignmentThreshold)
      return CubeFace.Left;
    return CubeFace.Other;
  }

  /// <summary>
  /// Positions are treated as the minimum corners of unit cells, so one is added to max before
  /// averaging. For min (0,0,0) and max (2,0,0), the centre is (1.5,0.5,0.5).
  /// </summary>
  public static Vector3 GetCenter(out Vector3 min, FasterList<Transform> transforms)
  {
    Vector3[] bounds = GetBounds(transforms);
    min = bounds[0];
    return (min + bounds[1] + Vector3.one) * 0.5f;
  }

  /// <summary>
  /// An empty array returns zero for both min and max. Seeding with the first position keeps the
  /// bounds from stretching to the origin, and visiting that element again in the loop changes
  /// nothing.
  /// </summary>
  public static Vector3[] GetBounds(Transform[] transforms)
  {
    Vector3 min = Vector3.zero;
    Vector3 max = Vector3.zero;
    if (transforms.Length > 0)
      min = max = transforms[0].position;
    foreach (Transform transform in transforms)
      ExpandBounds(transform.position, ref min, ref max);
    return new Vector3[] { min, max };
  }

  public static Vector3[] GetBounds(FasterList<Transform> transforms)
  {
    Vector3 min = Vector3.zero;
    Vector3 max = Vector3.zero;
    if (transforms.Count > 0)
      min = max = transforms[0].position;
    foreach (Transform transform in transforms)
      ExpandBounds(transform.position, ref min, ref max);
    return new Vector3[] { min, max };
  }

  /// <summary>
  /// Each axis is widened separately through the Vector3 indexer.
  /// </summary>
  private static void ExpandBounds(Vector3 position, ref Vector3 min, ref Vector3 max)
  {
    for (int axis = 0; axis < 3; ++axis)
    {
      if (position[axis] < min[axis])
        min[axis] = position[axis];
      if (position[axis] > max[axis])
        max[axis] = position[axis];
    }
  }

  public static int ComparePositions(Transform first, Transform second)
  {
    return ComparePositions(first.position, second.position);
  }

  public static int CompareComponentPositions<T>(T first, T second) where T : Component
  {
    return ComparePositions(first.transform.position, second.transform.position);
  }

  /// <summary>
  /// Orders positions by x, then y, then z. For example, (1,5,0) against (2,0,0) returns -1 because
  /// x decides first.
  /// </summary>
  private static int ComparePositions(Vector3 first, Vector3 second)
  {
    for (int axis = 0; axis < 3; ++axis)
    {
      if (first[axis] < second[axis])
        return -1;
      if (first[axis] > second[axis])
        return 1;
    }
    return 0;
  }

  /// <summary>
  /// Sorts hits nearest first; equal distances compare as 0.
  /// </summary>
  public static int CompareHitDistance(RaycastHit first, RaycastHit second)
  {
    if (first.distance < second.distance)
      return -1;
    if (first.distance > second.distance)
      return 1;
    return 0;
  }

  internal static Cube GetCube(Byte3 position, IWorldGrid grid)
  {
    return grid.GetChunkData(position).GetOwner();
  }

  /// <summary>
  /// The face's unit direction is rotated by the orientation's rotation, converted to Byte3 and
  /// added to the position, so the neighbour lies across the rotated face.
  /// </summary>
  public static Byte3 GetNeighbourPosition(CubeFace face, int orientation, Byte3 position)
  {
    Vector3 direction = FaceToDirection(face).ToVector3();
    Vector3 rotated = OrientationCodec.GetOrientation(orientation) * direction;
    return position + new Byte3(rotated);
  }
}
