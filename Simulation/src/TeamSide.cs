/// <summary>
/// Side of a base or tower as seen from the local player.
/// </summary>
internal enum TeamSide
{
    Player,
    Enemy
}
