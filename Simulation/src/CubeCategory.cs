/// <summary>
/// Broad cube groups; None is zero, so an unset field reads as None.
/// </summary>
public enum CubeCategory
{
	None,
	Chassis,
	Driving,
	Special,
	Hardware,
	Cosmetic
}
