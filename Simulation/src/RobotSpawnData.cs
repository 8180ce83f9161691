/// <summary>
/// What the single-player service's spawn event carries: the robot to spawn, its colours and its
/// name.
/// </summary>
internal sealed class RobotSpawnData
{
    public byte[] robotData;
    public byte[] colorData;
    public string robotName;
}
