/*
 * Keeps a running count of league-badge cubes in the world grid. After framework initialization it
 * subscribes to chunk load and unload events, adding or subtracting one for each badge cube, and
 * then counts the cubes already present. HasLeagueBadges reports whether that count is non-zero.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed partial class LeagueBadgeTracker : IWaitForFrameworkInitialization
{
	[Inject]
	public IWorldGrid CubeSet
	{
		private get
		{
			return this.cubeSet;
		}
		set
		{
			this.cubeSet = value;
		}
	}

	[Inject]
	public ICubeCatalog CubeCatalog
	{
		private get
		{
			return this.cubeCatalog;
		}
		set
		{
			this.cubeCatalog = value;
		}
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Listeners are attached before the existing cubes are counted. Only cubes whose
		// persistent data sets isALeagueBadge change the count.
		this.CubeSet.AddChunkLoadedListener(new Action<Byte3, PlacementInfo>(delegate(Byte3 location, PlacementInfo placement)
		{
			this.OnCubeAdded(placement.GetOwner());
		}));
		this.CubeSet.AddChunkUnloadedListener(new Action<Byte3, PlacementInfo>(this.OnCubeRemoved));
		this.CountExistingBadges();
	}

	public bool HasLeagueBadges()
	{
		return this.badgeCount != 0u;
	}

	private void OnCubeAdded(Cube cube)
	{
		if (cube.GetPersistentCubeData().isALeagueBadge)
		{
			this.badgeCount += 1u;
		}
	}

	/// <summary>
	/// Counts the badges among the cubes already in the grid.
	/// </summary>
	private void CountExistingBadges()
	{
		foreach (Cube cube in this.CubeSet.GetDirtyEntities())
		{
			this.OnCubeAdded(cube);
		}
	}

	private void OnCubeRemoved(Byte3 location, PlacementInfo placement)
	{
		if (placement.GetOwner().GetPersistentCubeData().isALeagueBadge)
		{
			this.badgeCount -= 1u;
		}
	}

	private uint badgeCount;

	private IWorldGrid cubeSet;

	private ICubeCatalog cubeCatalog;
}
