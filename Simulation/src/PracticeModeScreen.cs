using Svelto.Command;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The practice battle's screen, opened by the planet dialogue's single-player button and its shortcut:
/// opening it saves the robot and switches to the practice scene (SaveRobotCommand) with a match setup
/// named after the practice mode, but only when the robot check allows it, as the test mode screen does.
/// </summary>
internal sealed class PracticeModeScreen : IGuiScreen, IComponent
{
	[Inject]
	public CommandFactory2 CommandFactory { private get; set; }

	[Inject]
	public GuiScreenManager GuiScreenManager { private get; set; }

	[Inject]
	public ErrorDialogController RobotCheck { private get; set; }

	public GuiScreens GetScreenType()
	{
		return GuiScreens.PracticeMode;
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

	public bool IsActive()
	{
		return false;
	}

	public ScreenResult GetNavigationConfig()
	{
		if (!RobotCheck.CanProceed())
		{
			return ScreenResult.NotShown;
		}
		MatchSetupData matchSetupData = new MatchSetupData(GameModeType.PraticeMode.ToString(), false, GameModeType.PraticeMode, 0u, GuiScreenManager.GetDefaultScreenMode());
		CommandFactory.Build<SaveRobotCommand>().Inject(matchSetupData).Execute();
		return ScreenResult.OpenScreen;
	}

	public bool Hide()
	{
		return true;
	}
}
