/// <summary>
/// A player leaving the battle, as the event bus hands it to its listeners: the player's id and
/// name.
/// </summary>
internal sealed class BaseEventArgs
{
    public readonly int playerId;
    public readonly string playerName;

    public BaseEventArgs(int playerId, string playerName)
    {
        this.playerId = playerId;
        this.playerName = playerName;
    }
}
