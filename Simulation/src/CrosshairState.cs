/// <summary>
/// Which crosshair is shown: the default one, the hit or kill marker, or the busy one.
/// </summary>
internal enum CrosshairState
{
    Default,
    Hit,
    Kill,
    Machinebusy
}
