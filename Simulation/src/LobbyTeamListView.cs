/*
 * NGUI list of one team's players in the pre-match lobby: a row per player with the name shown
 * and its colour, which tells whether the player is present.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LobbyTeamListView : MonoBehaviour
{
    public UILabel[] playerLabels;

    readonly List<int> _playerIds = new List<int>();

    internal void AddPlayer(AssetHandle player, string shownName, int playerIndex, int totalPlayers)
    {
        int row = _playerIds.Count;
        _playerIds.Add(playerIndex);
        if (playerLabels != null && row < playerLabels.Length)
        {
            playerLabels[row].text = shownName;
        }
    }

    internal void SetPlayerColour<TConfig>(int playerId, Color colour, TConfig playerConfig, bool isLocalPlayer)
    {
        int row = _playerIds.IndexOf(playerId);
        if (playerLabels != null && row >= 0 && row < playerLabels.Length)
        {
            playerLabels[row].color = colour;
        }
    }
}
