/*
 * Counts weapon cubes per weapon subcategory, meaning each category-and-size pair, and tracks how
 * many subcategories are in use, to answer limit checks against
 * WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE. On framework initialization it first sets a zero
 * count for every pair and caches each catalog cube type's subcategory. It then subscribes to the
 * registry's chunk loaded and unloaded events and counts the cubes already in the grid. Each add
 * or remove of a Hardware or Special cube whose subcategory is a weapon updates that count and the
 * weapon-cube set, then recounts the active subcategories.
 */
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class WeaponCountTracker : IWaitForFrameworkInitialization
{
	int activeCategoryCount;
	IWorldGrid registry;
	ICubeCatalog catalog;
	/// <summary>
	/// Filled once from the catalog, so the add and remove handlers look up a cube's subcategory
	/// here instead of querying the catalog.
	/// </summary>
	Dictionary<CubeTypeID, WeaponSubCategory> cubeSubCategories = new Dictionary<CubeTypeID, WeaponSubCategory>();
	/// <summary>
	/// Seeded with zero for every pair, so GetWeaponCount and the limit checks can index any valid
	/// pair without a missing key.
	/// </summary>
	Dictionary<WeaponSubCategory, uint> subCategoryCounts = new Dictionary<WeaponSubCategory, uint>();
	/// <summary>
	/// As a set it keeps one entry per cube, even though a repeated add still raises the
	/// subcategory count each time.
	/// </summary>
	HashSet<Cube> weaponCubes = new HashSet<Cube>();

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
        var weaponSizes = System.Enum.GetValues(typeof(WeaponSize));
        var weaponCategories = System.Enum.GetValues(typeof(WeaponCategory));
		var categoryEnumerator = weaponCategories.GetEnumerator();
		while (categoryEnumerator.MoveNext())
		{
			// Current is a boxed enum value, and unboxing it to int works only because the enum's
			// underlying type is int.
			WeaponCategory weaponCategory = (WeaponCategory)(int)categoryEnumerator.Current;
			var sizeEnumerator = weaponSizes.GetEnumerator();
			while (sizeEnumerator.MoveNext())
			{
				WeaponSize weaponSize = (WeaponSize)(int)sizeEnumerator.Current;
				WeaponSubCategory key = new WeaponSubCategory(weaponCategory, weaponSize);
				subCategoryCounts[key] = 0u;
			}
		}
		CubeTypeData cubeTypeData = null;
		var cubeKeyEnumerator = Catalog.cubeKeys.GetEnumerator();
		while (cubeKeyEnumerator.MoveNext())
		{
			CubeTypeID cubeTypeID = cubeKeyEnumerator.Current;
			cubeTypeData = Catalog.CubeTypeDataOf(cubeTypeID);
			cubeSubCategories[cubeTypeID] = cubeTypeData.cubeData.weaponSubCategory;
		}

        // The loaded event supplies a coordinate and a placement, and the lambda forwards the
        // placement's owner cube to the add handler.
        Registry.AddChunkLoadedListener((coord, placement) => { OnCubeAdded(placement.GetOwner()); });
        Registry.AddChunkUnloadedListener(OnCubeRemoved);

		// Runs the same add path over every cube already in the grid.
		CountExistingCubes();
	}

	[Inject]
	public IWorldGrid Registry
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
	public ICubeCatalog Catalog
	{
		private get
		{
			return catalog;
		}
		set
		{
			catalog = value;
		}
	}

	/// <summary>
	/// Builds a new list of distinct categories from each tracked cube's persistent data. Contains
	/// is a linear scan, so the cost grows with the number of cubes times the number of categories.
	/// </summary>
	public FasterList<WeaponCategory> GetActiveWeaponCategories()
	{
		FasterList<WeaponCategory> result = new FasterList<WeaponCategory>();
		var cubeEnumerator = weaponCubes.GetEnumerator();
		while (cubeEnumerator.MoveNext())
		{
			WeaponCategory weaponCategory = cubeEnumerator.Current.GetPersistentCubeData().weaponCategory;
			if (!result.Contains(weaponCategory))
			{
				result.Add(weaponCategory);
			}
		}
		return result;
	}

	public uint GetWeaponCount(WeaponSubCategory weaponSubCategory)
	{
		// Throws KeyNotFoundException for a pair that was not seeded at initialization.
		return subCategoryCounts[weaponSubCategory];
	}

	public bool IsWeaponLimitReached(WeaponSubCategory weaponSubCategory)
	{
		// Returns true only when the limit is already full and this subcategory has no cubes yet.
		// For example, with a maximum of 2 and two active subcategories, asking about an unused
		// one gives true and asking about one in use gives false.
		if (activeCategoryCount >= WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE && subCategoryCounts[weaponSubCategory] == 0)
		{
			return true;
		}
		return false;
	}

	public bool IsOverWeaponLimit()
	{
		// Only a count strictly above the maximum counts as over the limit, so being exactly at it
		// is allowed.
		return activeCategoryCount > WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE;
	}

	void OnCubeAdded(Cube weaponCube)
	{
		if (weaponCube.GetPersistentCubeData().category == CubeCategory.Hardware || weaponCube.GetPersistentCubeData().category == CubeCategory.Special)
		{
			CubeTypeID cubeType = weaponCube.GetPersistentCubeData().cubeType;
			// Indexing throws for a cube type that was not in the catalog at initialization.
			WeaponSubCategory weaponSubCategory = cubeSubCategories[cubeType];
			if (!weaponSubCategory.IsNotAWeapon())
			{
				subCategoryCounts[weaponSubCategory] = subCategoryCounts[weaponSubCategory] + 1u;
				weaponCubes.Add(weaponCube);
				RecountActiveCategories();
			}
		}
	}

	void OnCubeRemoved(Byte3 cubeCoord, PlacementInfo cube)
	{
		if (cube.GetOwner().GetPersistentCubeData().category == CubeCategory.Hardware || cube.GetOwner().GetPersistentCubeData().category == CubeCategory.Special)
		{
			CubeTypeID cubeType = cube.GetOwner().GetPersistentCubeData().cubeType;
			WeaponSubCategory weaponSubCategory = cubeSubCategories[cubeType];
			if (!weaponSubCategory.IsNotAWeapon())
			{
				subCategoryCounts[weaponSubCategory] = subCategoryCounts[weaponSubCategory] - 1u;
				weaponCubes.Remove(cube.GetOwner());
				RecountActiveCategories();
			}
		}
	}

	void CountExistingCubes()
	{
		var cubesWithCategoryValue = Registry.GetDirtyEntities();
		var cubeEnumerator = cubesWithCategoryValue.GetEnumerator();
		while (cubeEnumerator.MoveNext())
		{
			Cube weaponCube = cubeEnumerator.Current;
			OnCubeAdded(weaponCube);
		}
	}

	void RecountActiveCategories()
	{
		// Recounts every pair from scratch, so a subcategory counts once however many cubes it
		// holds.
		activeCategoryCount = 0;
		var countEnumerator = subCategoryCounts.GetEnumerator();
		while (countEnumerator.MoveNext())
		{
			var element = countEnumerator.Current;
			WeaponSubCategory key = element.Key;
			uint value = element.Value;
			if (!key.IsNotAWeapon() && value > 0)
			{
				activeCategoryCount++;
			}
		}
	}
}
