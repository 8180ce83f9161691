internal sealed partial class ErrorDialogController
{
    /// <summary>
    /// Why the robot may not be uploaded, as GetBlockingReason reports it.
    /// </summary>
    public enum ErrorKind
    {
        None,
        Blocked,
        LeagueBadge
    }
}
