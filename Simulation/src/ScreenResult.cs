/// <summary>
/// What a screen answers when GuiScreenManager asks it to open: OpenScreen shows it, NotShown
/// keeps the current screens, HideAndScreensCloseAllScreens refuses and closes everything.
/// </summary>
public enum ScreenResult
{
	OpenScreen,
	NotShown,
	HideAndScreensCloseAllScreens
}
