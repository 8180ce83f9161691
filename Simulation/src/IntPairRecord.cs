/// <summary>
/// A data source holding two independent integers behind getters and setters. CreateDataSource
/// always reports the LeagueMenu-style component kind LeaguePlayAreaMenu.
/// </summary>
internal sealed class IntPairRecord : DataSourceBase
{
	public int GetFirstValue()
	{
		return this.firstValue;
	}

	public void SetFirstValue(int value)
	{
		this.firstValue = value;
	}

	public int GetSecondValue()
	{
		return this.secondValue;
	}

	public void SetSecondValue(int value)
	{
		this.secondValue = value;
	}

	public override ComponentKind CreateDataSource()
	{
		return ComponentKind.LeaguePlayAreaMenu;
	}

	private int firstValue;

	private int secondValue;
}
