/// <summary>
/// A target placed in the battle (a fusion tower, a team base): its id, owner, whether the local
/// player owns it, its type, its machine (the spawn's view context) and the tuning it was spawned with.
/// </summary>
internal sealed class TargetChangedEvent
{
    public readonly int id;
    public readonly int ownerId;
    public readonly bool isOwned;
    public readonly TargetType targetType;
    public readonly object context;
    public readonly TuningParameters tuning;

    public TargetChangedEvent(int id, int ownerId, bool isOwned, TargetType targetType, object context, TuningParameters tuning)
    {
        this.id = id;
        this.ownerId = ownerId;
        this.isOwned = isOwned;
        this.targetType = targetType;
        this.context = context;
        this.tuning = tuning;
    }
}
