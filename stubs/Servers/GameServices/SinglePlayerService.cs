// Stand-in for the game's Photon single-player service: 10 and 11 ask for the next opponent, which
// is pushed as a SpawnRobot event (3) carrying the robot saved in the player's selected garage slot
// (4 the robot, 6 its name, 9 its colours); 12 and 13 (game ended, started with a float under 5)
// are taken note of.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class SinglePlayerService
{
    [GameOperation(GameServicesServer.SinglePlayerApp)]
    public static OperationResponse Handle(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        switch (request.OperationCode)
        {
            case 10:
            case 11:
            {
                GarageSlot slot;
                lock (account.Slots) account.Slots.TryGetValue(account.SelectedSlot, out slot);
                if (slot == null) return GameServicesServer.Error(6, "no robot");
                session.Send(new EventData
                {
                    Code = 3,
                    Parameters = new Dictionary<byte, object> { { 4, slot.RobotData }, { 6, slot.Name }, { 9, slot.ColorData } }
                });
                return GameServicesServer.Answer();
            }
            default:
                return GameServicesServer.Answer();
        }
    }
}
