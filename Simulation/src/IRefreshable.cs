/// <summary>
/// Exposes a single parameterless Refresh operation.
/// </summary>
internal interface IRefreshable
{
	void Refresh();
}
