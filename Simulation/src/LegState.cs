/// <summary>
/// Plain holder for a leg's owner slot, last value and active flag, reported to the data source as
/// a leg component.
/// </summary>
sealed class LegState : DataSourceBase
{
	MachineSlot _owner;
	string _lastValue;
	bool _isActive;

	public MachineSlot GetOwner()
	{
		return _owner;
	}

	public void SetOwner(MachineSlot owner)
	{
		_owner = owner;
	}

	public string GetLastValue()
	{
		return _lastValue;
	}

	public void SetLastValue(string lastValue)
	{
		_lastValue = lastValue;
	}

	public bool GetIsActive()
	{
		return _isActive;
	}

	public void SetIsActive(bool isActive)
	{
		_isActive = isActive;
	}

	public override ComponentKind CreateDataSource()
	{
		return ComponentKind.Leg;
	}
}
