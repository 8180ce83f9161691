/*
 * Sorts each lobby player into the own-team or enemy-team list and colours the entry with the
 * present colour when the injected registry contains the player's ID, or the absent colour
 * otherwise. The local player keeps the raw name, while team mates and enemies get the name passed
 * through the profanity filter. The premium summary panel is always hidden here.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class LobbyPlayerListViewSimulation : LobbyPlayerListView
{
	[Inject]
	internal NameIdRegistry playerNamesContainer
	{
		private get;
		set;
	}

	internal override void AddPlayer(AssetHandle setting, int playerIndex, int totalPlayers)
	{
		var playerID = setting.GetKey();
		// The local player is tested first, so that entry gets the me colours even though it also
		// counts as being on the own team.
		bool flag = IsMe(playerIndex);
		bool flag2 = IsMyTeam(setting.piw);
		string text = this.profanityFilter.Censor(setting.displayName);
		if (flag)
		{
			this.myTeam.AddPlayer(setting, setting.displayName, playerIndex, totalPlayers);
			if (this.playerNamesContainer.ContainsName(playerID))
			{
				this.myTeam.SetPlayerColour(playerIndex, this.mePresentColour, setting.GetPlayerConfig(), flag);
			}
			else
			{
				this.myTeam.SetPlayerColour(playerIndex, this.meAbsentColour, setting.GetPlayerConfig(), flag);
			}
		}
		else if (flag2)
		{
			this.myTeam.AddPlayer(setting, text, playerIndex, totalPlayers);
			if (this.playerNamesContainer.ContainsName(playerID))
			{
				this.myTeam.SetPlayerColour(playerIndex, this.teamPresentColour, setting.GetPlayerConfig(), flag);
			}
			else
			{
				this.myTeam.SetPlayerColour(playerIndex, this.teamAbsentColour, setting.GetPlayerConfig(), flag);
			}
		}
		else
		{
			this.enemyTeam.AddPlayer(setting, text, playerIndex, totalPlayers);
			if (this.playerNamesContainer.ContainsName(playerID))
			{
				this.enemyTeam.SetPlayerColour(playerIndex, this.enemyPresentColour, setting.GetPlayerConfig(), flag);
			}
			else
			{
				this.enemyTeam.SetPlayerColour(playerIndex, this.enemyAbsentColour, setting.GetPlayerConfig(), flag);
			}
		}
	}

	protected override void UpdatePremiumSummaryPanel(bool isPremiumMode)
	{
		this.premiumSummaryPanel.SetActive(false);
	}
}
