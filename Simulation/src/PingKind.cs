/// <summary>
/// Kinds of radar ping message, each with its label.
/// </summary>
internal enum PingKind
{
    Default,
    Info,
    Warning,
    Alert
}
