/// <summary>
/// Mouse button states: up, down, click, double click and drag.
/// </summary>
public enum MouseButtonState
{
	UP,
	DOWN,
	CLICK,
	DOUBLE_CLICK,
	DRAG
}
