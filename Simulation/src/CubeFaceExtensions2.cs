/*
 * Maps each of the six named cube faces to the face across from it, and any other value to Other.
 * GetSix and GetSeven return the constants 6 and 7.
 */
using Entities;

internal static class CubeFaceExtensions2
{
    public static int GetSix()
    {
        return 6;
    }

    public static int GetSeven()
    {
        return 7;
    }

    public static CubeFace Opposite(this CubeFace world)
    {
        CubeFace result = world;
        switch (result)
        {
            case CubeFace.Up: return CubeFace.Down;
            case CubeFace.Down: return CubeFace.Up;
            case CubeFace.Front: return CubeFace.Back;
            case CubeFace.Back: return CubeFace.Front;
            case CubeFace.Right: return CubeFace.Left;
            case CubeFace.Left: return CubeFace.Right;
            default: return CubeFace.Other;
        }
    }
}
