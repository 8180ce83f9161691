/*
 * Extension methods that answer face and connection questions about a cube's persistent data by
 * mapping a direction or offset to one of six faces. Direction tests rotate the cube's local axes
 * and apply dot-product thresholds. Offset tests compare each coordinate with maximumFaceDistance.
 */
using Mothership;
using Simulation;
using UnityEngine;

internal static class CubeFaceExtensions
{
	#region Extensions

    /// <summary>
    /// Any face value not matched above, Right included, reads the right flag.
    /// </summary>
    public static bool IsSelectableFace(this PersistentCubeData data, CubeFace face)
    {
        switch (face)
        {
            case CubeFace.Back:
                return data.selectableFaces.back;
            case CubeFace.Front:
                return data.selectableFaces.front;
            case CubeFace.Up:
                return data.selectableFaces.up;
            case CubeFace.Down:
                return data.selectableFaces.down;
            case CubeFace.Left:
                return data.selectableFaces.left;
        }
        return data.selectableFaces.right;
    }

    /// <summary>
    /// Face values not listed return false rather than falling back to a face.
    /// </summary>
    public static bool IsOccludingFace(this PersistentCubeData data, CubeFace face)
    {
        switch (face)
        {
            case CubeFace.Back:
                return data.occludingFaces.back;
            case CubeFace.Front:
                return data.occludingFaces.front;
            case CubeFace.Up:
                return data.occludingFaces.up;
            case CubeFace.Down:
                return data.occludingFaces.down;
            case CubeFace.Left:
                return data.occludingFaces.left;
            case CubeFace.Right:
                return data.occludingFaces.right;
        }
        return false;
    }

    /// <summary>
    /// Axes are tried in the order up/down, forward/back, right/left. The first rotated axis whose
    /// dot product with the direction is beyond ±0.95 (within about 18 degrees) decides the face. A
    /// direction near none of the six axes returns false.
    /// </summary>
    public static bool IsOccludedAlongDirection(this PersistentCubeData data, Quaternion rotation, Vector3 unitDirection)
    {
        float num = Vector3.Dot(rotation * Vector3.up, unitDirection);
        if (num > 0.9500f)
        {
            return data.IsOccludingFace(CubeFace.Up);
        }
        if (num < -0.9500f)
        {
            return data.IsOccludingFace(CubeFace.Down);
        }
        num = Vector3.Dot(rotation * Vector3.forward, unitDirection);
        if (num > 0.9500f)
        {
            return data.IsOccludingFace(CubeFace.Front);
        }
        if (num < -0.9500f)
        {
            return data.IsOccludingFace(CubeFace.Back);
        }
        num = Vector3.Dot(rotation * Vector3.right, unitDirection);
        if (num > 0.9500f)
        {
            return data.IsOccludingFace(CubeFace.Right);
        }
        return num < -0.9500f && data.IsOccludingFace(CubeFace.Left);
    }

    public static bool HasConnectionPoint(this PersistentCubeData data, Quaternion rotation, Vector3 unitDirection, Vector3 offset)
    {
        ConnectionPoint connection;
        return data.HasConnectionPoint(rotation, unitDirection, offset, out connection);
    }

    /// <summary>
    /// Returns the first connection point whose offset equals the given one and whose rotated
    /// direction is within about 8 degrees of unitDirection (dot above 0.99). connection is null
    /// when none matches.
    /// </summary>
    public static bool HasConnectionPoint(this PersistentCubeData data, Quaternion rotation, Vector3 unitDirection, Vector3 offset, out ConnectionPoint connection)
    {
        for (int i = 0; i < data.connectionPoints.Count; i++)
        {
            connection = data.connectionPoints[i];
            if (connection.offset == offset)
            {
                float num = Vector3.Dot(rotation * connection.direction, unitDirection);
                if (num > 0.9900f)
                {
                    return true;
                }
            }
        }
        connection = null;
        return false;
    }

    /// <summary>
    /// Tests x, then y, then z, so an offset such as (1, 1, 0) counts as the right face. An offset
    /// with every coordinate strictly inside ±0.95 returns false.
    /// </summary>
    public static bool IsPlacementFace(this PersistentCubeData data, Vector3 offset)
    {
        if (offset.x >= maximumFaceDistance)
        {
            return data.placementFaces.right;
        }
        if (offset.x <= -maximumFaceDistance)
        {
            return data.placementFaces.left;
        }
        if (offset.y >= maximumFaceDistance)
        {
            return data.placementFaces.up;
        }
        if (offset.y <= -maximumFaceDistance)
        {
            return data.placementFaces.down;
        }
        if (offset.z >= maximumFaceDistance)
        {
            return data.placementFaces.front;
        }
        return offset.z <= -maximumFaceDistance && data.placementFaces.back;
    }

	#endregion

	private static float maximumFaceDistance = 0.95f;
}
