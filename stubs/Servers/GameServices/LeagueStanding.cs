// Stand-in for the game's Photon web services: operation 58, the player's league standing as the
// league screen reads it (parameter 66: league, stars, and whether the player has played in the
// league), from the signed-in player's account.
using System;
using ExitGames.Client.Photon;

public static class LeagueStanding
{
    [GameOperation(GameServicesServer.WebServicesApp, 58)]
    public static OperationResponse Answer(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        Hashtable standing = new Hashtable
        {
            { "-700085364", account.League },
            { "-700085263", account.LeagueScore },
            { "-700085275", account.LeagueExperience > 0 }
        };
        return GameServicesServer.Answer(66, standing);
    }
}
