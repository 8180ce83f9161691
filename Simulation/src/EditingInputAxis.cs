/// <summary>
/// Input actions for robot editing: rotation, mirroring, nudging on three axes, painting and
/// centring.
/// </summary>
public enum EditingInputAxis
{
	ROTATE_CUBE,
	QUIT,
	MIRROR_MODE,
	MOVE_MIRROR_LINE,
	NUDGE_ROBOT_X,
	NUDGE_ROBOT_Y,
	NUDGE_ROBOT_Z,
	MULTIPLIER_AND_TOGGLE_CURSOR,
	CUBE_MANIPULATOR,
	PAINT_APPLICATOR,
	CENTRE_ROBOT
}
