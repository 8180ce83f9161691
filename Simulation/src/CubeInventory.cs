/*
 * Keeps a uint count per CubeTypeID, along with capacity and reserved figures, and offers add,
 * remove, set, clear and reset operations per type plus a Refresh call. It has two listener kinds:
 * one is passed the cube type and a uint, and the other takes no arguments.
 */
using System;
using UnityEngine;

internal interface CubeInventory
{
    void AddCountChangedListener(global::System.Action<global::CubeTypeID, uint> p0);

    void RemoveCountChangedListener(global::System.Action<global::CubeTypeID, uint> p0);

    uint GetCount(global::CubeTypeID p0);

    uint GetCapacity(global::CubeTypeID p0);

    uint GetReserved(global::CubeTypeID p0);

    void AddChangedListener(global::System.Action p0);

    void AddCubes(global::CubeTypeID p0, uint p1);

    void RemoveCubes(global::CubeTypeID p0, uint p1);

    void ClearCubes(global::CubeTypeID p0);

    void SetCubes(global::CubeTypeID p0, uint p1);

    void ResetCubes();

    void Refresh(global::System.Action p0);

    bool HasCube(global::CubeTypeID p0);

    uint GetDeficit(global::CubeTypeID p0);

    void RemoveChangedListener(global::System.Action p0);
}
