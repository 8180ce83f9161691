/// <summary>
/// The group's other half: keeps the count of active jets the tick compares against, and scales
/// each jet's thrust by the diminishing returns of that many jets.
/// </summary>
internal sealed partial class CubeJetGroup
{
	private void UpdateActiveCount(int count)
	{
		this.activeCount = count;
		for (int i = 0; i < this.jets.Count; i++)
		{
			this.jets[i].diminishingReturns.CalculateDiminishingReturnsScale(count);
		}
	}
}
