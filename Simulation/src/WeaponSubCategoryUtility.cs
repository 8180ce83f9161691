/*
 * Builds a lookup from weapon category and size to a sprite name, filled from the cube catalog
 * only once the catalog reports it is ready after dependency injection. For each pair, the first
 * matching cube's sprite is kept, and then the laser cannon entries are replaced with fixed icon
 * names. GetWeaponSpriteBySubCategory reads this lookup.
 */
using System.Collections.Generic;
using Svelto.IoC;

public sealed class WeaponSubCategoryUtility : IDependencyAware
{
	[Inject]
	internal ICubeCatalog CubeCatalog
	{
		private get
		{
			return _cubeCatalog;
		}
		set
		{
			_cubeCatalog = value;
		}
	}
    private ICubeCatalog _cubeCatalog;

	public WeaponSubCategoryUtility()
	{

	}

	void IDependencyAware.OnDependenciesInjected()
	{ 
		// The lookup stays empty until this callback has run.
		CubeCatalog.RunWhenCubeCatalogReady(OnCubeCatalogLoaded);
	}

	public string GetWeaponSpriteBySubCategory(WeaponSubCategory weaponSubCategory)
	{
		string spriteName = string.Empty;

		// The outer indexer throws KeyNotFoundException for a category that has no weapon cubes. A
		// known category with a missing size makes TryGetValue set spriteName to null, not to the
		// empty string.
		weaponSizeToSprite[weaponSubCategory.weaponCategory].TryGetValue(weaponSubCategory.weaponSize, out spriteName);

		return spriteName;
	}

	void RetrieveSpriteNameForWeaponSubCategories()
	{
		foreach(var cubeTypeID in CubeCatalog.cubeKeys)
		{
			var cubeTypeData = CubeCatalog.CubeTypeDataOf(cubeTypeID.ID);
			
			WeaponCategory category = cubeTypeData.cubeData.weaponCategory;
            WeaponSize weaponSize = cubeTypeData.cubeData.weaponSubCategory.weaponSize;

			if (category != WeaponCategory.NotAWeapon)
			{
				if (!weaponSizeToSprite.ContainsKey(category))
					weaponSizeToSprite.Add(category, new Dictionary<WeaponSize, string>());
				
				// When several cubes share the same category and size, the first one in catalog
				// order supplies the sprite.
				if (!weaponSizeToSprite[category].ContainsKey(weaponSize))					
					weaponSizeToSprite[category].Add(weaponSize, cubeTypeData.spriteName);
			}
		}

        // The indexer on the inner dictionary adds or replaces each size entry. The outer lookup
        // throws if no laser cannon cube was found in the catalog.
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Tiny] = "WpnIcon_Laser_a";
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Small] = "WpnIcon_Laser_b";
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Medium] = "WpnIcon_Laser_c";
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Large] = "WpnIcon_Laser_d";
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Huge] = "WpnIcon_Laser_e";
        weaponSizeToSprite[WeaponCategory.LaserCannon][WeaponSize.Mega] = "WpnIcon_Laser_f";
	}

	void OnCubeCatalogLoaded()
	{
		RetrieveSpriteNameForWeaponSubCategories();
	}

	private Dictionary<WeaponCategory, Dictionary<WeaponSize, string>> weaponSizeToSprite = new Dictionary<WeaponCategory, Dictionary<WeaponSize, string>>();
}
