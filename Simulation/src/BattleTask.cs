/// <summary>
/// Answers a player's respawn request on the practice battle's own server side: frees a respawn point
/// for the character the payload names, sending that point's position and rotation back to it as a
/// freed respawn point (its first spawn point comes the same way as a freed spawn point).
/// </summary>
internal sealed class BattleTask : FreeSpawnPointCommand
{
    protected override void RaiseFreeSpawnPoint(int characterId, MachineStateData machineState)
    {
        EventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.FreeRespawnPoint, characterId, machineState);
    }
}
