/// <summary>
/// Weapon sizes in steps of 100, with NotAWeapon at zero.
/// </summary>
public enum WeaponSize
{
	NotAWeapon = 0,
	Tiny = 100,
	Small = 200,
	Medium = 300,
	Large = 400,
	Huge = 500,
	Mega = 600
}
