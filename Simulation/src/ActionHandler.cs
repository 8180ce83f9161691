/// <summary>
/// The listener a handler provider hands out for the room connections joined later.
/// </summary>
internal interface ActionHandler
{
}
