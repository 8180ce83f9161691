using System.Collections.Generic;

/// <summary>
/// The Pit leaderboard presenter's other half: its entries start as one plain-styled entry per
/// player the player registry holds.
/// </summary>
sealed partial class LeaderboardPresenter
{
    void CreatePlayerInfoDictionary()
    {
        _playerInfos = new Dictionary<int, RoomEntry>();
        foreach (int playerId in PlayerProvider.GetIds())
        {
            _playerInfos[playerId] = CreatePlayerInfoWithBaseStyle(playerId);
        }
    }
}
