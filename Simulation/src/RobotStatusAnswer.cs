/// <summary>
/// The robot status the server answers: a count, an id and whether the status is active.
/// </summary>
internal sealed class RobotStatusAnswer
{
    public RobotStatusAnswer(uint count, uint gsid, bool isActive)
    {
        this.count = count;
        this.gsid = gsid;
        this.isActive = isActive;
    }

    public uint count;

    public uint gsid;

    public bool isActive;
}
