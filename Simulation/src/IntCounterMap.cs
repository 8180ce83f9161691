/*
 * Keeps an integer count per integer key. Add throws on an existing key, and Increment or Get
 * throw KeyNotFoundException on a missing one.
 */
using System.Collections.Generic;

internal sealed class IntCounterMap
{
    private Dictionary<int, int> counts = new Dictionary<int, int>();

    public void Add(int key, int value)
    {
        counts.Add(key, value);
    }

    public void Remove(int key)
    {
        counts.Remove(key);
    }

    public void Increment(int key)
    {
        counts[key]++;
    }

    public int Get(int key)
    {
        return counts[key];
    }
}
