using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The battle stats screen, opened when the game ends: by the game-won and game-lost handlers once
/// their animation is over, and by the server's end of the game; once the game has ended the battle
/// chat's input is open over it. It shows and hides the scene's panel (BattleStatsView), whose
/// confirm button leaves the battle for the garage, as the pause menu's leave button does, and
/// shows each player's name and stats (the award commands' record) on the player's row.
/// </summary>
internal sealed class BattleStatsScreen : IGuiScreen, IComponent
{
	[Inject]
	public CommandFactory2 CommandFactory { private get; set; }

	[Inject]
	public CommandRouter Stats { private get; set; }

	[Inject]
	public NameIdRegistry PlayerNames { private get; set; }

	[Inject]
	public TargetRegistry Players { private get; set; }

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
		foreach (int playerId in Stats.GetPlayerIds())
		{
			BattleStatsPlayerWidget row = View.Row(PlayerName(playerId));
			foreach (KeyValuePair<InGameStatId, uint> stat in Stats.GetStats(playerId))
			{
				row.SetStatsLabel(stat.Key, stat.Value);
			}
		}
		return ScreenResult.OpenScreen;
	}

	// the player's own name, another player's as its robot was registered (its id, once it has left)
	string PlayerName(int playerId)
	{
		string playerName;
		if (playerId == Players.GetPlayerId())
		{
			return ServiceLocator.GetInstance().GetUserName();
		}
		return PlayerNames.TryGetName(playerId, out playerName) ? playerName : playerId.ToString();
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
