using Fabric;

using Svelto.ES;

internal sealed class SettingsScreenComponent : IGuiScreen, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Starting with a static no-op delegate lets the show code invoke settingsChanged without a
	/// null check. The same instance is shared by all screens of this type.
	/// </summary>
	public SettingsScreenComponent()
	{
		if (SettingsScreenComponent.emptyHandler == null)
		{
			SettingsScreenComponent.emptyHandler = new System.Action(SettingsScreenComponent._onShow);
		}
		this.settingsChanged = SettingsScreenComponent.emptyHandler;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddShowCallback(System.Action a)
	{
		this.settingsChanged += a;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveShowCallback(System.Action a)
	{
		this.settingsChanged -= a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public GuiScreens GetScreenType()
	{
		return GuiScreens.SettingsScreen;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsBackgroundEnabled()
	{
		return true;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsModal()
	{
		return false;
	}
	public void EnableBackground(bool bgEnabled)
	{
	}
	/// <summary>
	/// Showing the view also fires every registered show callback, each time the screen opens.
	/// </summary>
	public ScreenResult GetNavigationConfig()
	{
		this.View.Show();
		this.settingsChanged();
		return default(ScreenResult);
	}
	public bool Hide()
	{
		this.View.Hide();
		return true;
	}
	public bool IsActive()
	{
		// Unity's overloaded == means a destroyed View counts as null here.
		return !(this.View == null) && this.View.IsActive();
	}
	private static void _onShow()
	{
	}

	public SettingsScreen View;

	private System.Action settingsChanged;

	private static System.Action emptyHandler;
}
