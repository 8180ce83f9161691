/// <summary>
/// An event handler that also accepts completion listeners.
/// </summary>
internal interface IVoidListener : IEventHandler2
{
	void AddCompletedListener(System.Action listener);
}
