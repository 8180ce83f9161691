using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The battle stats screen, opened when the game ends: by the game-won and game-lost handlers once
/// their animation is over, and by the server's end of the game; once the game has ended the battle
/// chat's input is open over it. It shows and hides the scene's panel (BattleStatsView), whose
/// confirm button leaves the battle for the garage, as the pause menu's leave button does.
/// </summary>
internal sealed class BattleStatsScreen : IGuiScreen, IComponent
{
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
		View.Show();
		return ScreenResult.OpenScreen;
	}

	public bool Hide()
	{
		View.Hide();
		return true;
	}

	public bool IsActive()
	{
		return View.IsActive();
	}

	public void Clicked(ButtonType button)
	{
		if (button == ButtonType.Confirm)
		{
			CommandFactory.Build<ConfirmCommand>().Inject(true).Execute();
		}
	}

	public BattleStatsView View;
}
