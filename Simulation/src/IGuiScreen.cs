/// <summary>
/// A GUI screen reporting its type, top bar, shortcut mode, modality, background and navigation
/// config, with Hide returning a bool.
/// </summary>
internal interface IGuiScreen : Svelto.ES.Legacy.IComponent
{
	GuiScreens GetScreenType();
	TopBarStyle GetTopBarStyle();
	ShortCutMode GetShortCutMode();
	bool IsBackgroundEnabled();
	bool IsModal();
	ScreenResult GetNavigationConfig();
	bool Hide();
	void EnableBackground(bool enable);
	bool IsActive();
}
