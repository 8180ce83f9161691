/// <summary>
/// The group's other half: keeps the count of active jets the tick compares against.
/// </summary>
internal sealed partial class CubeJetGroup
{
	private void UpdateActiveCount(int count)
	{
		this.activeCount = count;
	}
}
