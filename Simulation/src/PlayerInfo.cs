/// <summary>
/// Holds data for one player: ID, name, team, view profile, and local and ready flags, all set by
/// the constructor as public fields.
/// </summary>
internal sealed class PlayerInfo
{
    public int playerId;
    public string playerName;
    public int teamId;
    public MachineViewContext profile;
    public bool isLocal;
    public bool isReady;

    public PlayerInfo(int playerId, string playerName, int teamId, bool isLocal, MachineViewContext profile, bool isReady)
    {
        this.playerId = playerId;
        this.playerName = playerName;
        this.teamId = teamId;
        this.isLocal = isLocal;
        this.profile = profile;
        this.isReady = isReady;
    }
}
