/// <summary>
/// Data source holding one slot's layout: locked and hidden flags, a label, a primary and a
/// tertiary part, and two part arrays. Its plain getters and setters do no validation, and they
/// store and return the array references as given, so callers share the arrays they pass in.
/// CreateDataSource reports the SlotLayout component kind.
/// </summary>
internal sealed class SlotLayoutData : DataSourceBase
{
	private bool locked;

	private bool hidden;

	private MachineSlot primaryPart;

	private string label;

	private MachineSlot[] parts;

	private MachineSlot[] secondaryParts;

	private MachineSlot tertiaryPart;

	public SlotLayoutData()
	{
	}

	public bool IsLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public void SetHidden(bool value)
	{
		hidden = value;
	}

	public MachineSlot GetPrimaryPart()
	{
		return primaryPart;
	}

	public void SetPrimaryPart(MachineSlot value)
	{
		primaryPart = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public MachineSlot[] GetParts()
	{
		return parts;
	}

	public void SetParts(MachineSlot[] value)
	{
		parts = value;
	}

	public MachineSlot[] GetSecondaryParts()
	{
		return secondaryParts;
	}

	public void SetSecondaryParts(MachineSlot[] value)
	{
		secondaryParts = value;
	}

	public MachineSlot GetTertiaryPart()
	{
		return tertiaryPart;
	}

	public void SetTertiaryPart(MachineSlot value)
	{
		tertiaryPart = value;
	}

	public override ComponentKind CreateDataSource()
	{
		return ComponentKind.SlotLayout;
	}
}
