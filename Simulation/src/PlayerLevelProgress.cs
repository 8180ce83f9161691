/*
 * Tracks two CPU figures for the player. CPU power is looked up from the level-up table for the
 * current level. CPU load is the running total of cube-type costs for cubes that have been loaded
 * minus those unloaded. OnFrameworkInitialized subscribes to level changes, level data loading and
 * chunk load and unload events, so the injected services must be set before it runs. Power is
 * published only once both the level and the table are known. Load is republished on every cube
 * change and with each power update.
 */
#pragma warning disable 109

using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime;

internal sealed class PlayerLevelProgress : IUintEventSource, Svelto.Context.IWaitForFrameworkInitialization
{
	private System.Collections.Generic.List<LevelUpData> __LevelDataLevelUp;
	/// <summary>
	/// uint.MaxValue means no level has been reported yet.
	/// </summary>
	private uint __CurrentLevel;
	private uint __PlayerCPU;
	/// <summary>
	/// Set once power has been computed; after that, each new power listener is called at once with
	/// the current value.
	/// </summary>
	private bool __bPlayerCPUChanged;
	/// <summary>
	/// Sum of GetCostForCubeType over loaded cubes minus unloaded ones; as a uint it wraps around
	/// if more is subtracted than was added.
	/// </summary>
	private uint __TotalCPUganePartsEquippt;
	
	private System.Action<uint> __NotifyCPUChanged;
	
	private System.Action<uint> __NotifyRealCPUChanged;

	private IPlayerLevel __LevelService;

	private IPlayerLevelData __LevelDataService;

	private IWorldGrid __MachineBlockService;

	private CubeCatalog __IsPartEquiptService;
	
	public PlayerLevelProgress()
	{
		this.__CurrentLevel = uint.MaxValue;
		// Placeholder that stays in place until both a level and the level table are known.
		this.__PlayerCPU = 0x7fffffff;
		// Both delegates start non-null, so they are invoked without null checks.
		this.__NotifyCPUChanged = __itNotifyCPUChanged;
		this.__NotifyRealCPUChanged = (uint val) => {};
	}

	void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.PlayerLevel.OnPlayerLevelChanged((uint val) =>
		{
			this.__CurrentLevel = val;
			this.__SetPlayerCPUChanged();
		});
		this.PlayerLevelData.OnLevelDataLoaded(this.__LevelDataLoaded);
		this.BuildingEvents.AddChunkLoadedListener((Byte3 position, PlacementInfo placement) =>
		{
			if (placement != null)
			{
				CubeTypeID cubeType = placement.GetOwner().GetPersistentCubeData().cubeType;
				this.__TotalCPUganePartsEquippt += this.CubeValueCalculator.GetCostForCubeType(cubeType);
				this.__NotifyRealCPUChanged(this.__TotalCPUganePartsEquippt);
			}
		});
		this.BuildingEvents.AddChunkUnloadedListener(this.__CubeRemoved);
	}
	
	[Svelto.IoC.Inject]
	public IPlayerLevel PlayerLevel
	{
		private get
		{
			return this.__LevelService;
		}
		set
		{
			this.__LevelService = value;
		}
	}
	
	[Svelto.IoC.Inject]
	public IPlayerLevelData PlayerLevelData
	{
		private get
		{
			return this.__LevelDataService;
		}
		set
		{
			this.__LevelDataService = value;
		}
	}
	
	[Svelto.IoC.Inject]
	public IWorldGrid BuildingEvents
	{
		private get
		{
			return this.__MachineBlockService;
		}
		set
		{
			this.__MachineBlockService = value;
		}
	}
	
	[Svelto.IoC.Inject]
	public CubeCatalog CubeValueCalculator
	{
		private get
		{
			return this.__IsPartEquiptService;
		}
		set
		{
			this.__IsPartEquiptService = value;
		}
	}
	
	public void AddCPUPowerListener(System.Action<uint> listener)
	{
		this.__NotifyCPUChanged += listener;
		if (this.__bPlayerCPUChanged)
		{
			// Only power listeners are replayed on registration; load listeners wait for the next
			// change.
			listener(this.__PlayerCPU);
		}
	}
	
	public void AddCPULoadListener(System.Action<uint> listener)
	{
		this.__NotifyRealCPUChanged += listener;
	}
	
	public void RemoveCPUPowerListener(System.Action<uint> listener)
	{
		this.__NotifyCPUChanged -= listener;
	}
	
	public void RemoveCPULoadListener(System.Action<uint> listener)
	{
		this.__NotifyRealCPUChanged -= listener;
	}
	
	private void __LevelDataLoaded(System.Collections.Generic.List<LevelUpData> levelData)
	{
		this.__LevelDataLevelUp = levelData;
		this.__SetPlayerCPUChanged();
	}
	
	private void __CubeRemoved(Byte3 position, PlacementInfo placement)
	{
		if (placement != null)
		{
			CubeTypeID cubeType = placement.GetOwner().GetPersistentCubeData().cubeType;
			this.__TotalCPUganePartsEquippt -= this.__IsPartEquiptService.GetCostForCubeType(cubeType);
			this.__NotifyRealCPUChanged(this.__TotalCPUganePartsEquippt);
		}
	}
	
	private void __SetPlayerCPUChanged()
	{
		if (this.__CurrentLevel != uint.MaxValue && this.__LevelDataLevelUp != null)
		{
			this.__bPlayerCPUChanged = true;
			// The level is used directly as an index into the table, so it must be below the
			// table's count.
			this.__PlayerCPU = this.__LevelDataLevelUp[(int)this.__CurrentLevel].cpuPower;
			this.__NotifyCPUChanged(this.__PlayerCPU);
			this.__NotifyRealCPUChanged(this.__TotalCPUganePartsEquippt);
		}
	}
	
	private static void __itNotifyCPUChanged(uint value)
	{
	
	}
}
