/*
 * NGUI list of the players in the pre-match lobby, split into the local player's team and the
 * enemy team; registers with the lobby's player list manager on Start and leaves on destruction.
 * It learns the local player's team when the local player joins; subclasses place and colour
 * each player.
 */
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

public abstract class LobbyPlayerListView : MonoBehaviour
{
    public LobbyTeamListView myTeam;
    public LobbyTeamListView enemyTeam;
    public GameObject premiumSummaryPanel;
    public Color mePresentColour;
    public Color meAbsentColour;
    public Color teamPresentColour;
    public Color teamAbsentColour;
    public Color enemyPresentColour;
    public Color enemyAbsentColour;

    readonly Dictionary<int, int> _teamByPlayer = new Dictionary<int, int>();
    int _myTeam = -1;
    bool _isOpen = true;

    [Inject]
    internal LobbyPlayerListManager playerListManager { private get; set; }

    [Inject]
    internal ProfanityFilter profanityFilter { get; set; }

    [Inject]
    internal TargetRegistry localPlayer { private get; set; }

    internal abstract void AddPlayer(AssetHandle player, int playerIndex, int totalPlayers);

    protected abstract void UpdatePremiumSummaryPanel(bool isPremiumMode);

    public void Start()
    {
        playerListManager.AddPlayerView(this);
    }

    public void OnDestroy()
    {
        playerListManager.RemovePlayerView(this);
    }

    protected bool IsMe(int playerId)
    {
        return playerId == localPlayer.GetPlayerId();
    }

    protected bool IsMyTeam(int team)
    {
        return team == _myTeam;
    }

    public void PlayerJoined(string playerName, int playerId, int team)
    {
        _teamByPlayer[playerId] = team;
        if (IsMe(playerId))
        {
            _myTeam = team;
        }
    }

    public void PlayerLeft(string playerName, int playerId)
    {
        _teamByPlayer.Remove(playerId);
    }

    public void Close()
    {
        _isOpen = false;
        gameObject.SetActive(false);
    }

    public bool IsOpen()
    {
        return _isOpen;
    }
}
