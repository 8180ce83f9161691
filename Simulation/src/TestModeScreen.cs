/*
 * Screen entry for test mode whose navigation starts a test mode match when the error dialog
 * controller allows it, and otherwise does not show.
 */
using Mothership;
using Svelto.Command;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class TestModeScreen : IGuiScreen, IComponent
{
	public TestModeScreen()
	{
	}

	#region Inject stuff

	[Inject]
	public WorldSwitcher ScreenStateService { private get; set; }

	[Inject]
	public CommandFactory2 ServiceBuilder { private get; set; }

	[Inject]
	public GuiScreenManager GuiInputService { private get; set; }

	[Inject]
	public ErrorDialogController TutorialAccess { private get; set; }

	#endregion

	public GuiScreens GetScreenType()
	{
		return GuiScreens.TestMode;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}

	public bool IsBackgroundEnabled()
	{
		return false;
	}

	public bool IsModal()
	{
		return false;
	}

	public void EnableBackground(bool value)
	{
	}

	/// <summary>
	/// Always reports inactive, and Hide always succeeds.
	/// </summary>
	public bool IsActive()
	{
		return false;
	}

	/// <summary>
	/// Every call that passes CanProceed builds match setup data from the screen manager's default
	/// input snapshot and runs TestModeBootstrap before returning OpenScreen. Otherwise it returns
	/// NotShown and starts nothing.
	/// </summary>
	public ScreenResult GetNavigationConfig()
	{
		if (TutorialAccess.CanProceed()) {
			HandleDevModeLogin();
			return ScreenResult.OpenScreen;
		}
		return ScreenResult.NotShown;
	}

	public bool Hide()
	{
		return true;
	}

	void HandleDevModeLogin()
	{
		InputSnapshot inputSnapshot = GuiInputService.GetDefaultScreenMode();
		MatchSetupData matchSetupData = new MatchSetupData(ResourceStrings.Lookup(-700069508), false, GameModeType.TestMode, 0u, inputSnapshot);
		ServiceBuilder.Build<TestModeBootstrap>().Inject(matchSetupData).Execute();
	}
}
