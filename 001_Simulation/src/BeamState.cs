/// <summary>
/// Value type holding six beam flags and a TargetType; assignment copies it, so editing a copy
/// leaves the source unchanged.
/// </summary>
internal struct BeamState
{
    public bool IsVisible;

    public bool IsLocked;

    public bool IsAlive;

    public bool IsReady;

    public bool IsHostile;

    public bool IsAllied;

    public TargetType TargetKind;
}
