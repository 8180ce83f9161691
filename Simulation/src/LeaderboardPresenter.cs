using System.Collections.Generic;

/// <summary>
/// The other half of the Pit leaderboard presenter (in CubeTypeCounter.cs): its table of the players in
/// the match, one entry in the base style per player the registry holds.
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
