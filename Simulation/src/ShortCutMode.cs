/// <summary>
/// Levels of allowed keyboard shortcuts, from none to all, plus AnyKeyClear.
/// </summary>
public enum ShortCutMode
{
	NoKeyboardInputAllowed,
	OnlyEsc,
	OnlyGUINoSwitching,
	AllShortCuts,
	AnyKeyClear
}
