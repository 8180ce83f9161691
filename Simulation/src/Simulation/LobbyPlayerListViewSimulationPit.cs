/*
 * Fills the pre-match player list. Each player goes to my team or the enemy team and is coloured
 * by whether NameIdRegistry holds their network ID. The local player's name is shown as given,
 * while other names pass through the profanity filter first. Colours come from six inherited
 * fields, covering me, team and enemy, each in a present and an absent form.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class LobbyPlayerListViewSimulationPit : LobbyPlayerListView
	{
		private NameIdRegistry _playerNamesContainer;

		[Svelto.IoC.Inject]
		internal NameIdRegistry playerNamesContainer
		{
			private get => _playerNamesContainer; set => _playerNamesContainer = value;
		}

		internal override void AddPlayer(AssetHandle mrs, int entityId, int position)
		{
			bool isMe     = IsMe(entityId);
			bool isMyTeam = IsMyTeam(mrs.piw);

			string filteredName = profanityFilter.Censor(mrs.displayName);

			if(isMe)
			{
				myTeam.AddPlayer(mrs, mrs.displayName, entityId, position);

				// Presence means the registry holds a name for this network ID; the same test
				// picks the colour in every branch.
				if(playerNamesContainer.ContainsName(mrs.GetKey()))
				{
					myTeam.SetPlayerColour(entityId, mePresentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
				else
				{
					myTeam.SetPlayerColour(entityId, meAbsentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
			}
			else if(isMyTeam == true)
			{
				myTeam.AddPlayer(mrs, filteredName, entityId, position);

				if(playerNamesContainer.ContainsName(mrs.GetKey()))
				{
					myTeam.SetPlayerColour(entityId, teamPresentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
				else
				{
					myTeam.SetPlayerColour(entityId, teamAbsentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
			}
			else
			{
				enemyTeam.AddPlayer(mrs, filteredName, entityId, position);

				if(playerNamesContainer.ContainsName(mrs.GetKey()))
				{
					enemyTeam.SetPlayerColour(entityId, enemyPresentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
				else
				{
					enemyTeam.SetPlayerColour(entityId, enemyAbsentColour, mrs.GetPremiumRewardEnumArray(), isMe);
				}
			}
		}

		/// <summary>
		/// Left empty, so this view never updates the premium summary panel.
		/// </summary>
		protected override void UpdatePremiumSummaryPanel(bool haveBonus) {}
	}
}
