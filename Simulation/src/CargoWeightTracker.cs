/*
 * Keeps a running weight total, rounded to two decimals, and a summed per-type cost for cubes, and
 * sends both to subscribed listeners. Add and remove events from the injected cube-event source
 * change the totals one cube at a time. The totals start at double.MaxValue as a "not yet counted"
 * marker. The first cube-loaded event from the loader calls Reset, which recounts from the grid
 * and then unhooks that event. The initialization hooks read injected properties, so injection
 * must happen before the framework calls them.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed partial class CargoWeightTracker : ICubeStatsTracker, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	Action<float, uint> onStatsChanged;
	double totalWeight;
	uint totalCellCount;
	ICubeWorldInteractions cubeEvents;
	CubeLoader tickEvents;
	IWorldGrid registry;
	CubeCatalog weightTable;
    /// <summary>
    /// A single shared no-op delegate seeds every instance's listener field, so onStatsChanged is
    /// never null and can be invoked without a check.
    /// </summary>
    static Action<float, uint> emptyListener;

	public CargoWeightTracker()
	{
        if (emptyListener == null)
        {
            emptyListener = NoOp;
        }

        onStatsChanged = emptyListener;
		// MaxValue marks the totals as not yet counted, and AddProgressListener skips its
		// immediate callback while the marker is still in place.
		totalWeight = double.MaxValue;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
        CubeEvents.AddEntityAddedListener(OnCubeAdded);
        CubeEvents.AddEntityRemovedListener(OnCubeRemoved);
        TickEvents.AddCubeListener(OnCubesLoaded);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
        CubeEvents.RemoveEntityAddedListener(OnCubeAdded);
        CubeEvents.RemoveEntityRemovedListener(OnCubeRemoved);
        TickEvents.RemoveCubeListener(OnCubesLoaded);
	}

	[Inject]
	internal ICubeWorldInteractions CubeEvents
	{
		private get
		{
			return cubeEvents;
		}
		set
		{
			cubeEvents = value;
		}
	}

	[Inject]
	internal CubeLoader TickEvents
	{
		private get
		{
			return tickEvents;
		}
		set
		{
			tickEvents = value;
		}
	}

	[Inject]
	internal IWorldGrid Registry
	{
		private get
		{
			return registry;
		}
		set
		{
			registry = value;
		}
	}

	[Inject]
	internal CubeCatalog WeightTable
	{
		private get
		{
			return weightTable;
		}
		set
		{
			weightTable = value;
		}
	}

	public void AddProgressListener(Action<float, uint> onChange)
	{
		// Delegate.Combine appends to the multicast list, so adding the same delegate twice makes
		// it run twice per change.
		onStatsChanged = (Action<float, uint>)Delegate.Combine(onStatsChanged, onChange);
		if (totalWeight != double.MaxValue)
		{
			onChange((float)totalWeight, totalCellCount);
		}
	}

	public void RemoveProgressListener(Action<float, uint> onChange)
	{
		onStatsChanged = (Action<float, uint>)Delegate.Remove(onStatsChanged, onChange);
	}

	public float GetProgress()
	{
		return (float)totalWeight;
	}

	/// <summary>
	/// Reports what the totals would be if one cube of this type were added, without changing them;
	/// with a total of 10.5 and a type weight of 2.25, newPowerDraw is 12.75.
	/// </summary>
	public void TryGetCubeStats(CubeTypeID cubeTypeID, out float newPowerDraw, out uint newPowerCellCount)
	{
		float powerDraw = WeightTable.GetWeight(cubeTypeID);
		newPowerDraw = (float)totalWeight + powerDraw;
		uint powerCellCount = WeightTable.GetCostForCubeType(cubeTypeID);
		newPowerCellCount = totalCellCount + powerCellCount;
	}

	void OnCubeAdded(Cube weaponCube)
	{
		AddCubeStats(weaponCube);
		onStatsChanged((float)totalWeight, totalCellCount);
	}

	void AddCubeStats(Cube weaponCube)
	{
		CubeTypeID cubeType = weaponCube.GetPersistentCubeData().cubeType;
		float powerDraw = WeightTable.GetWeight(cubeType);
		uint powerCellCount = WeightTable.GetCostForCubeType(cubeType);
		totalWeight += powerDraw;
		// Rounding after every change stops repeated float additions and subtractions from
		// building up long fractional tails in the stored total.
		totalWeight = Math.Round(totalWeight, 2);
		totalCellCount += powerCellCount;
	}

	void OnCubeRemoved(Cube weaponCube)
	{
		CubeTypeID cubeType = weaponCube.GetPersistentCubeData().cubeType;
		float powerDraw = WeightTable.GetWeight(cubeType);
		uint powerCellCount = WeightTable.GetCostForCubeType(cubeType);
		totalWeight -= powerDraw;
		totalWeight = Math.Round(totalWeight, 2);
		// The cell count is unsigned and this subtraction is unchecked by default, so a cost
		// larger than the current count would wrap around to a large value.
		totalCellCount -= powerCellCount;
		onStatsChanged((float)totalWeight, totalCellCount);
	}

	void OnCubesLoaded(uint playerIndex)
	{
		Reset();
		// The listener removes itself, so only the first load event triggers a recount.
		TickEvents.RemoveCubeListener(OnCubesLoaded);
	}

    /// <summary>
    /// Counts the totals again from the cubes in the grid and tells the listeners.
    /// </summary>
    public void Reset()
    {
        // Setting the totals to zero replaces the MaxValue marker, so listeners added after this
        // point get values at once.
        totalWeight = 0;
        totalCellCount = 0;
        foreach (Cube cube in Grid.GetDirtyEntities())
        {
            AddCubeStats(cube);
        }
        // Listeners hear one notification after the whole recount, not one per cube.
        onStatsChanged((float)totalWeight, totalCellCount);
    }

    [Inject]
    internal IWorldGrid Grid { private get; set; }

    private static void NoOp(float weight, uint cellCount)
    {
    }
}
