using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The battle stats screen, opened when the game ends: by the game-won and game-lost handlers once
/// their animation is over, and by the server's end of the game; once the game has ended the battle
/// chat's input is open over it. Its confirm button leaves the battle for the garage, as the pause
/// menu's leave button does.
/// </summary>
internal sealed class BattleStatsScreen : IGuiScreen, IComponent
{
	bool _isActive;

	[Inject]
	public CommandFactory2 CommandFactory { private get; set; }

	public GuiScreens GetScreenType()
	{
		return GuiScreens.BattleStatsScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.NoKeyboardInputAllowed;
	}

	public bool IsBackgroundEnabled()
	{
		return true;
	}

	public bool IsModal()
	{
		return false;
	}

	public void EnableBackground(bool enable)
	{
	}

	public ScreenResult GetNavigationConfig()
	{
		_isActive = true;
		return ScreenResult.OpenScreen;
	}

	public bool Hide()
	{
		_isActive = false;
		return true;
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void Clicked(ButtonType button)
	{
		if (button == ButtonType.Confirm)
		{
			CommandFactory.Build<ConfirmCommand>().Inject(true).Execute();
		}
	}
}
