namespace Simulation
{
	/// <summary>
	/// How far a weapon's accuracy has worsened from movement and repeated fire, and the totals drawn from it.
	/// </summary>
	public interface IWeaponAccuracyModifierComponent
	{
		float movementAccuracyModifier { get; set; }
		float repeatFiringModifier { get; set; }
		float totalAccuracy { get; set; }
		float crosshairAccuracyModifier { get; set; }
	}
}
