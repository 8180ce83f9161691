/*
 * Movement kinds numbered differently from MovementCategory: Wheel is 0 here but 1 there.
 */
namespace Mothership
{
	public enum MovementType
	{
		Wheel,
		Hover,
		Skis,
		Tanktracks,
		Mech_Legs,
		Insect_Legs,
		Wing,
		Rotors,
		Helium
	}
}
