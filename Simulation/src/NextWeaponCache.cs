/*
 * Caches nodes in two levels, keyed first by weapon sub-category and then by id. AddNode and
 * RemoveNode both return how many ids the sub-category holds after the change.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

internal sealed class NextWeaponCache
{
    System.Collections.Generic.Dictionary<WeaponSubCategory, System.Collections.Generic.Dictionary<int, Simulation.NextWeaponToFireNode>> nodes = new System.Collections.Generic.Dictionary<WeaponSubCategory, System.Collections.Generic.Dictionary<int, Simulation.NextWeaponToFireNode>>();

    public NextWeaponCache()
    {
    }

    /// <summary>
    /// A duplicate id keeps the node already stored, so adding id 5 twice returns 1 both times. A
    /// new sub-category gets its own inner dictionary.
    /// </summary>
    public int AddNode(WeaponSubCategory subCategory, int id, Simulation.NextWeaponToFireNode node)
    {
        if (nodes.ContainsKey(subCategory))
        {
            if (!nodes[subCategory].ContainsKey(id))
                nodes[subCategory].Add(id, node);
        }
        else
        {
            System.Collections.Generic.Dictionary<int, Simulation.NextWeaponToFireNode> byId = new System.Collections.Generic.Dictionary<int, Simulation.NextWeaponToFireNode>();
            byId.Add(id, node);
            nodes.Add(subCategory, byId);
        }

        return nodes[subCategory].Count;
    }

    /// <summary>
    /// An unknown sub-category returns 0. An inner dictionary emptied by removal is kept, so
    /// removing the last id returns 0 and leaves the key in place.
    /// </summary>
    public int RemoveNode(WeaponSubCategory subCategory, int id)
    {
        if (nodes.ContainsKey(subCategory))
        {
            if (nodes[subCategory].ContainsKey(id))
                nodes[subCategory].Remove(id);
        }
        else
        {
            return 0;
        }

        return nodes[subCategory].Count;
    }
}
