/*
 * Maps integer ids to positions; setting an existing id overwrites it, and reading an unknown id
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class PositionMap
{
  Dictionary<int, Vector3> _positions = new Dictionary<int, Vector3>();

  public void SetPosition(int id, Vector3 position)
  {
    _positions[id] = position;
  }

  public Vector3 GetPosition(int id)
  {
    return _positions[id];
  }
}
