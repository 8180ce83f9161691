/// <summary>
/// Value type holding six beam flags and a TargetType; assignment copies it, so editing a copy
/// leaves the source unchanged.
/// </summary>
internal struct BeamState
{
    public bool startBeam;

    public bool stopBeam;

    public bool hitEnvironment;

    public bool hitEnemy;

    public bool hitSelf;

    public bool hitAlly;

    public TargetType targetType;
}
