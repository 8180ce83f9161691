/// <summary>
/// What a PingRequest is aimed at. Nothing in the code builds a PingRequest or reads its target,
/// so the type carries no members.
/// </summary>
internal sealed class PingTarget
{
}
