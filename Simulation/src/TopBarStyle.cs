/// <summary>
/// Display styles for the top bar, with Default at zero.
/// </summary>
public enum TopBarStyle
{
	Default,
	OffScreen,
	FullScreenInterface,
	TimerHidden
}
