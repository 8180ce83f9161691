using System;
using UnityEngine;

/// <summary>
/// Whole-number 3D vector for grid cells that may fall outside the byte range of a Byte3; axis 0,
/// 1 and 2 of the indexer are x, y and z.
/// </summary>
public struct Int3 : IEquatable<Int3>
{
    public static readonly Int3 zero = new Int3(0, 0, 0);
    public static readonly Int3 one = new Int3(1, 1, 1);
    public static readonly Int3 up = new Int3(0, 1, 0);
    public static readonly Int3 down = new Int3(0, -1, 0);
    public static readonly Int3 left = new Int3(-1, 0, 0);
    public static readonly Int3 right = new Int3(1, 0, 0);
    public static readonly Int3 forward = new Int3(0, 0, 1);
    public static readonly Int3 back = new Int3(0, 0, -1);

    public int x;
    public int y;
    public int z;

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Rounds each axis to the nearest whole number, so rotated cells stay exact.
    /// </summary>
    public Int3(Vector3 value) : this(Mathf.RoundToInt(value.x), Mathf.RoundToInt(value.y), Mathf.RoundToInt(value.z))
    {
    }

    public int this[int axis]
    {
        get
        {
            switch (axis)
            {
                case 0: return x;
                case 1: return y;
                case 2: return z;
                default: throw new IndexOutOfRangeException();
            }
        }
        set
        {
            switch (axis)
            {
                case 0: x = value; break;
                case 1: y = value; break;
                case 2: z = value; break;
                default: throw new IndexOutOfRangeException();
            }
        }
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static Int3 operator +(Int3 a, Int3 b)
    {
        return new Int3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Int3 operator -(Int3 a, Int3 b)
    {
        return new Int3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Int3 operator -(Int3 a)
    {
        return new Int3(-a.x, -a.y, -a.z);
    }

    public static Int3 operator *(Int3 a, int scale)
    {
        return new Int3(a.x * scale, a.y * scale, a.z * scale);
    }

    public static bool operator ==(Int3 a, Int3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Int3 a, Int3 b)
    {
        return !(a == b);
    }

    public static explicit operator Int3(Byte3 cell)
    {
        return new Int3(cell.x, cell.y, cell.z);
    }

    public bool Equals(Int3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is Int3 && this == (Int3)obj;
    }

    public override int GetHashCode()
    {
        return x * 73856093 ^ y * 19349663 ^ z * 83492791;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
