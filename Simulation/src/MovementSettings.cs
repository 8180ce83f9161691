/*
 * Plain data holder for movement tuning, with a localized label and a default speed range of 25 to
 * 90.
 */
using Svelto.DataStructures;

internal sealed class MovementSettings
{
	public int level;

	public bool isEnabled;

	public MovementSettings2 tuning;

	public string label = ResourceStrings.Lookup(-700155289);

	public float minSpeed = 25f;

	public float maxSpeed = 90f;

	public FasterList<MovementCategory> movementCategories = new FasterList<MovementCategory>();
}
