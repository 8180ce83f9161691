/// <summary>
/// Robot validation outcome: SUCCESS at zero, or the rule that failed.
/// </summary>
public enum ValidationErrorCode
{
	SUCCESS,
	INSUFFICIENT_CUBES,
	INSUFFICIENT_CPU,
	TOO_MANY_WEAPON_TYPES,
	INVALID_CUBE_POSITION,
	MULTIPLE_PILOT_SEAT
}
