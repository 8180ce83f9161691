/// <summary>
/// The garage mode the world is in: building the robot (Geometry, build mode is the default screen)
/// or free (the garage screen is the default).
/// </summary>
public enum InputSnapshot
{
	Geometry,
	Free
}
