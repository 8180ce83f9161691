/// <summary>
/// Pairs a weapon category with a weapon size and treats the pair as a value: Equals, GetHashCode
/// and the == operator all compare both fields instead of references, so two separate instances
/// with the same pair can stand in for each other as dictionary or set keys. The moduleType
/// property maps the category to a ModuleType member that has the same name.
/// </summary>
public class WeaponSubCategory
{
	WeaponCategory _weaponCategory;
	WeaponSize _weaponSize;

	public WeaponSubCategory(WeaponCategory weaponCategory, WeaponSize weaponSize)
	{
		_weaponCategory = weaponCategory;
		_weaponSize = weaponSize;
	}

	public override bool Equals(object a)
	{
		WeaponSubCategory b = a as WeaponSubCategory;

		// The cast makes this call the overloaded == below, which returns false for a null
		// right-hand side.
		if (b == (WeaponSubCategory) null)
			return false;

		return (weaponCategory == b.weaponCategory && weaponSize == b.weaponSize);
	}

	public override int GetHashCode()
	{
		// For example, category value 3 and size value 2 give 300002; because both setters change
		// the hash, an instance should not be changed while it sits in a hash-based collection.
		return (int)(weaponCategory) * 100000 + (int)(weaponSize);
	}

	public WeaponCategory weaponCategory
	{
		get{return _weaponCategory;}
		set{_weaponCategory = value;}
	}

	public WeaponSize weaponSize
	{
		get{return _weaponSize;}
		set{_weaponSize = value;}
	}

	public ModuleType moduleType
	{
		get
		{
			// Enum.Parse throws ArgumentException when the category's name has no ModuleType
			// member with the same name.
			return (ModuleType)System.Enum.Parse (typeof(ModuleType), _weaponCategory.ToString());
		}
	}

	public bool IsNotAWeapon()
	{
		return _weaponCategory == WeaponCategory.NotAWeapon;
	}

	public bool IsModule()
	{
		return _weaponCategory == WeaponCategory.CloakModule || _weaponCategory == WeaponCategory.ShieldModule || _weaponCategory == WeaponCategory.TeleportModule;
	}

	public static bool operator==(WeaponSubCategory a, WeaponSubCategory b)
	{
		// This also covers both sides being null, which then count as equal.
		if (object.ReferenceEquals(a, b))
			return true;

		if ((object)a == null || (object)b == null)
			return false;
		
		return a.weaponCategory == b.weaponCategory && a.weaponSize == b.weaponSize;
	}
	
	public static bool operator !=(WeaponSubCategory a, WeaponSubCategory b)
	{
		return !(a == b);
	}
}
