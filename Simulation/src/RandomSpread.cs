/*
 * The random draws of a weapon's spread (a radius in [0, 1] and an angle in degrees) and the
 * nearest point of a shot's path to a body.
 */
using UnityEngine;

internal static class RandomSpread
{
    public static float NextRadius()
    {
        return Random.value;
    }

    public static float NextAngle()
    {
        return Random.Range(0f, 360f);
    }

    /// <summary>
    /// The point of the segment from start to end nearest to point.
    /// </summary>
    public static Vector3 ClosestPointOnLine(Vector3 start, Vector3 end, Vector3 point)
    {
        Vector3 line = end - start;
        float lengthSqr = line.sqrMagnitude;
        if (lengthSqr == 0f)
            return start;

        float t = Mathf.Clamp01(Vector3.Dot(point - start, line) / lengthSqr);
        return start + line * t;
    }
}
