#pragma warning disable 109
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using BoltInternal;
using UnityEngine;
		 
/// <summary>
/// Collects destroyed-cube counts per id and cube type, and sends them in one batch 5 s after the
/// first count or when the world switches.
/// </summary>
internal sealed class BonusCubeTicker : global::IDependencyAware, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
    private bool pending;
    private float elapsed;
    private System.Collections.Generic.Dictionary<System.Int32, System.Collections.Generic.Dictionary<System.UInt32, System.UInt32>> cubeCounts;

    void global::IDependencyAware.OnDependenciesInjected()
    {
        // Registers the flush as a world-switch coroutine so pending counts are sent before the
        // world changes.
        WorldSwitchEvents.OnWorldIsSwitching.Add(this.FlushOnWorldSwitch());
    }

    [Svelto.IoC.Inject]
    internal global::NetworkSender EventDispatcher
    {
        private get;
        set;
    }

    [Svelto.IoC.Inject]
    public global::IDispatchWorldSwitching WorldSwitchEvents
    {
        private get;
        set;
    }

    [Svelto.IoC.Inject]
    public global::CubeCatalog CubeTypeService
    {
        private get;
        set;
    }

    [Svelto.IoC.Inject]
    internal global::TargetViewRegistry NetworkService
    {
        private get;
        set;
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Returns the summed bonus of every cube in the list and records per-type counts under the id.
    /// An empty list returns 0 and leaves the timer idle.
    /// </summary>
    public uint CountCubes( int id, FasterList<global::Cube> cubesToDestroy )
    {
        global::System.Collections.Generic.Dictionary<uint, uint> map;
		int i;
		uint num = 0U;
		for ( i = 0; i < cubesToDestroy.Count; i++ )
		{
		    global::Cube cubeComponent = cubesToDestroy[i];
		    map = null;
		    if (!this.cubeCounts.TryGetValue( id, out map ))
		    {
		        map = new System.Collections.Generic.Dictionary<uint, uint>();
		        this.cubeCounts.Add( id, map );
		    }

		    uint iD = cubeComponent.GetPersistentCubeData().cubeType.ID;
		    if (!map.ContainsKey( iD ))
		    {
		        map.Add( iD, 0 );
		    }

		    // Counts cannot realistically overflow here, since they are cleared on every flush.
		    map[iD] = map[iD] + 1u;
		    uint num2 = CubeTypeService.GetCostForCubeType( cubeComponent.GetPersistentCubeData().cubeType );
		    num += num2;
		    this.pending = true;
		}

		return num;
    }

    public void Tick( float deltaSec )
    {
        if (this.pending)
		{
		    this.elapsed += deltaSec;
		    // The timer starts with the first counted cube; later counts do not restart it, so a
		    // batch is sent at most 5 s after it began.
		    if (this.elapsed >= 5f)
		    {
		        this.FlushCubeCounts();
		    }
		}
    }

    private IEnumerator FlushOnWorldSwitch()
    {
        // Flushes only when the world is no longer active.
        if (!global::WorldSwitcher.IsWorldActive)
		{
		    this.FlushCubeCounts();
		}
		yield break;
    }

    public void FlushCubeCounts()
    {
        // The flag and timer reset even when there is nothing to send.
        this.pending = false;
		this.elapsed = 0f;
		if (this.cubeCounts.Count > 0)
		{
		    EventDispatcher.SendEvent( NetworkEvents.NetworkEvent.DestroyCubesBonusRequest, new global::NestedMapSerializer( this.cubeCounts ) );
		    // Clears only after SendEvent returns; if it throws, the counts are kept for the next
		    // flush.
		    this.cubeCounts.Clear();
		}
    }

    public BonusCubeTicker()
    {
        this.cubeCounts = new System.Collections.Generic.Dictionary<System.Int32, System.Collections.Generic.Dictionary<System.UInt32, System.UInt32>>();
    }
}
