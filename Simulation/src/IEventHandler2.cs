/// <summary>
/// Any event handler, whatever the type of what it is handed.
/// </summary>
internal interface IEventHandler2
{
}
