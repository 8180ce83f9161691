/// <summary>
/// A handler of pushed events as the event registry keeps it: the code of the events it takes and
/// the entry they are handed to.
/// </summary>
internal abstract class IEventRegistrant
{
    public abstract int GetByteCode();

    public abstract void HandleEvent(object eventObject);
}
