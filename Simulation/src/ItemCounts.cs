/*
 * Plain holder of three public integer counts with no behaviour.
 */
using Svelto.Command;
using UnityEngine;

internal sealed class ItemCounts
{
    public int first;
    public int second;
    public int third;
}
