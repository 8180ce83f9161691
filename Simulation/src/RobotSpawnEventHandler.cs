using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Handles Photon event code 3 of the single-player service: the robot under parameter key 4, its
/// colours under 9 and its name under 6.
/// </summary>
internal sealed class RobotSpawnEventHandler : ActionSourceBase<RobotSpawnData>, IEventHandler<RobotSpawnData>, IEventHandler2, IRobotSpawnListener
{
    public override int GetEventCode()
    {
        return 3;
    }

    protected override void HandleEventData(EventData eventData)
    {
        Dictionary<byte, object> parameters = eventData.Parameters;
        RobotSpawnData data = new RobotSpawnData();
        data.robotData = (byte[])parameters[4];
        data.colorData = (byte[])parameters[9];
        data.robotName = (string)parameters[6];
        InvokeCallback(data);
    }
}
