/// <summary>
/// Supplies a float multiplier for a radius through one method.
/// </summary>
internal interface IRadiusProvider
{
	float GetRadiusMultiplier();
}
