/*
 * Scores a pair of hierarchy nodes against a zone's cube bounds so that pairs can be kept in
 * priority order. Initialize stores the pair and recomputes the combined bounds, volume, squared
 * diagonal and priority. CompareTo orders entries by ascending priority and breaks ties by
 * creation sequence, so two distinct entries never compare equal. The file also holds a command
 * router whose OnExecute builds another command by a looked-up name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Simulation;
using UnityEngine;

internal sealed class PriorityEntry : IComparable<PriorityEntry>
{
    /// <summary>
    /// Shared by all instances and incremented once per construction, so each entry gets a
    /// distinct, increasing tie-break value.
    /// </summary>
    private static int nextSequence;

    private Bounds bounds;

    private int sequence;

    private CubeBoundsHolder zone;

    private double priority;

    private IHierarchyNode first;

    private IHierarchyNode second;

    private float volume;

    private float diagonalSquared;

    static PriorityEntry()
    {
    }

    public PriorityEntry(IHierarchyNode first, IHierarchyNode second, CubeBoundsHolder zone)
    {
        // The zone must be assigned before Initialize, because CalculatePriority reads
        // zone.cubeBounds.
        this.zone = zone;
        Initialize(first, second);
        sequence = nextSequence++;
    }

    public int GetSequence()
    {
        return sequence;
    }

    public double GetPriority()
    {
        return priority;
    }

    private void SetPriority(double value)
    {
        priority = value;
    }

    public IHierarchyNode GetFirst()
    {
        return first;
    }

    private void SetFirst(IHierarchyNode value)
    {
        first = value;
    }

    public IHierarchyNode GetSecond()
    {
        return second;
    }

    private void SetSecond(IHierarchyNode value)
    {
        second = value;
    }

    public Bounds GetBounds()
    {
        return bounds;
    }

    public CubeBoundsHolder GetZone()
    {
        return zone;
    }

    public float GetVolume()
    {
        return volume;
    }

    private void SetVolume(float value)
    {
        volume = value;
    }

    public float GetDiagonalSquared()
    {
        return diagonalSquared;
    }

    private void SetDiagonalSquared(float value)
    {
        diagonalSquared = value;
    }

    /// <summary>
    /// Gives an approximate power by scaling the high 32 bits of the IEEE 754 bit pattern and
    /// leaving the low word zero. The result is an estimate, not an exact Math.Pow value.
    /// </summary>
    public static double FastPow(double value, double exponent)
    {
        DoubleBits doubleBits = new DoubleBits(value);
        int highBits = (int)(doubleBits.Bits >> 32);
        int resultBits = (int)(exponent * (highBits - 1072632447) + 1.072632447E+09);
        doubleBits.Reuse((long)resultBits << 32);
        return doubleBits.Value;
    }

    private void CalculatePriority()
    {
        // Starts from a copy of the first node's bounds and grows it to enclose the second, so the
        // stored bounds cover both nodes.
        bounds = new Bounds(GetFirst().GetBounds().center, GetFirst().GetBounds().size);
        bounds.Encapsulate(GetSecond().GetBounds());
        // If either node is enabled, the priority is float.MaxValue. Under ascending CompareTo
        // such a pair sorts after every scored pair, and its volume and diagonal keep their
        // previous values.
        if (GetFirst().IsEnabled() || GetSecond().IsEnabled())
        {
            SetPriority(3.4028234663852886E+38);
            return;
        }
        float distance = GetFirst().GetDistance() + GetSecond().GetDistance();
        SetVolume(bounds.size.x * bounds.size.y * bounds.size.z);
        SetDiagonalSquared((bounds.max - bounds.min).sqrMagnitude);
        Bounds zoneBounds = zone.cubeBounds;
        float zoneDiagonalSquared = (zoneBounds.max - zoneBounds.min).sqrMagnitude;
        float zoneVolume = zoneBounds.size.x * zoneBounds.size.y * zoneBounds.size.z;
        // The summed node distances are subtracted from the pair's volume, and the result is
        // normalised by the zone volume. The value can be zero or negative.
        double emptiness = (GetVolume() - distance) / zoneVolume;
        // double.Epsilon is the smallest positive double, so only positive emptiness takes the
        // cube root. Zero or negative values are added unchanged.
        if (emptiness > double.Epsilon)
        {
            emptiness = FastPow(emptiness, 0.3333333333333333);
        }
        // The pair's diagonal is taken relative to the zone's diagonal. For example, a pair
        // spanning half the zone diagonal gives spread 0.5, which contributes 5 to the priority.
        double spread = Math.Sqrt((double)GetDiagonalSquared() / zoneDiagonalSquared);
        SetPriority(spread * 10.0 + emptiness * 5.0);
    }

    /// <summary>
    /// Can re-pair an existing entry. The priority is recomputed, but the original sequence number
    /// is kept.
    /// </summary>
    public void Initialize(IHierarchyNode first, IHierarchyNode second)
    {
        SetFirst(first);
        SetSecond(second);
        CalculatePriority();
    }

    /// <summary>
    /// A negative result means this entry has the lower priority. Equal priorities fall back to
    /// sequence, so an entry compares equal only to one with the same sequence.
    /// </summary>
    public int CompareTo(PriorityEntry other)
    {
        if (GetPriority() < other.GetPriority())
        {
            return -1;
        }
        if (GetPriority() > other.GetPriority())
        {
            return 1;
        }
        if (sequence == other.sequence)
        {
            return 0;
        }
        if (sequence <= other.sequence)
        {
            return -1;
        }
        return 1;
    }
}
internal sealed class OpenBuildWindowCommand : CommandRouter
{
    public OpenBuildWindowCommand()
    {
    }

    /// <summary>
    /// commandFactory comes from CommandRouter. The command to build is chosen by the
    /// ResourceStrings lookup.
    /// </summary>
    protected override void OnExecute()
    {
        commandFactory.Build(ResourceStrings.Lookup(-700154385));
    }
}
