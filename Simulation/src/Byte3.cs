using System;
using UnityEngine;

/// <summary>
/// Cell of the machine grid, one byte per axis. Sums wrap round at 256, so adding a cell made from
/// a negative offset moves back. The packed key (x, y and z in the low three bytes) is also the
/// hash code, so KeyGrid turns either back into the cell.
/// </summary>
public struct Byte3 : IEquatable<Byte3>
{
    public static readonly Byte3 zero = new Byte3(0, 0, 0);

    public byte x;
    public byte y;
    public byte z;

    public Byte3(byte x, byte y, byte z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Byte3(byte value) : this(value, value, value)
    {
    }

    /// <summary>
    /// Each axis is rounded to the nearest whole cell, so a rotated offset such as 0.9999 still
    /// lands on 1; a negative axis keeps its low byte.
    /// </summary>
    public Byte3(Vector3 value)
    {
        x = unchecked((byte)Mathf.RoundToInt(value.x));
        y = unchecked((byte)Mathf.RoundToInt(value.y));
        z = unchecked((byte)Mathf.RoundToInt(value.z));
    }

    public static uint GridKey(byte x, byte y, byte z)
    {
        return (uint)(x | y << 8 | z << 16);
    }

    public uint GridKey()
    {
        return GridKey(x, y, z);
    }

    public static Byte3 KeyGrid(uint key)
    {
        return new Byte3((byte)key, (byte)(key >> 8), (byte)(key >> 16));
    }

    public static Byte3 KeyGrid(int key)
    {
        return KeyGrid((uint)key);
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static Byte3 operator +(Byte3 a, Byte3 b)
    {
        return new Byte3(unchecked((byte)(a.x + b.x)), unchecked((byte)(a.y + b.y)), unchecked((byte)(a.z + b.z)));
    }

    public static Byte3 operator -(Byte3 a, Byte3 b)
    {
        return new Byte3(unchecked((byte)(a.x - b.x)), unchecked((byte)(a.y - b.y)), unchecked((byte)(a.z - b.z)));
    }

    public static bool operator ==(Byte3 a, Byte3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Byte3 a, Byte3 b)
    {
        return !(a == b);
    }

    public static explicit operator Byte3(Int3 cell)
    {
        return new Byte3(unchecked((byte)cell.x), unchecked((byte)cell.y), unchecked((byte)cell.z));
    }

    public bool Equals(Byte3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is Byte3 && this == (Byte3)obj;
    }

    public override int GetHashCode()
    {
        return (int)GridKey();
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
