/// <summary>
/// Movement cube families; Count is 11, the number of members listed before it.
/// </summary>
public enum MovementCategory
{
	NotMovement,
	Wheel,
	Hover,
	Wing,
	Rudder,
	Helium,
	Insect_Legs,
	Mech_Legs,
	Skis,
	Tanktracks,
	Rotors,
	Count
}
