/// <summary>
/// Immutable record of one setting's key, display label, description and whether it is the default.
/// </summary>
internal struct SettingEntry
{
	public SettingEntry(string key, string label, string description, bool isDefault)
	{
		this.key = key;
		this.label = label;
		this.description = description;
		this.isDefault = isDefault;
	}

	public readonly string key;

	public readonly string label;

	public readonly string description;

	public readonly bool isDefault;
}
