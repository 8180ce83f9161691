/// <summary>
/// Names the in-game input actions, from movement and mouse-look axes through map pings and
/// surrender answers to the five loadout slot selections.
/// </summary>
public enum CharacterInputAxis
{
	HORIZONTAL,
	VERTICAL,
	JUMP,
	CROUCH,
	MOUSE_X,
	MOUSE_Y,
	FIRE_1,
	FIRE_2,
	ZOOM_IN_OUT,
	PULSE_AR,
	TOGGLE_LIGHT,
	SPOT,
	RELOAD,
	SELECT_CUBE,
	SHOW_SCORE,
	SHOW_MAP,
	MAP_PING_DANGER,
	MAP_PING_MOVE_HERE,
	MAP_PING_GOING_HERE,
	ACCEPT_SURRENDER,
	DECLINE_SURRENDER,
	OVERCLOCK_LEVEL_UP,
	OVERCLOCK_LEVEL_DOWN,
	SELECT_LOADOUT_SLOT_1,
	SELECT_LOADOUT_SLOT_2,
	SELECT_LOADOUT_SLOT_3,
	SELECT_LOADOUT_SLOT_4,
	SELECT_LOADOUT_SLOT_5
}
