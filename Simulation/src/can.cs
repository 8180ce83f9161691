/// <summary>
/// The cube access the garage slot manager is handed; nothing in the game calls a member of it.
/// </summary>
internal interface can
{
}
