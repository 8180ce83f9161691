/// <summary>
/// Initializes from three Fabric group components, and saves settings.
/// </summary>
internal interface IGroupSettingsStore
{
	void InitializeAndSet(Fabric.GroupComponent firstGroup, Fabric.GroupComponent secondGroup, Fabric.GroupComponent thirdGroup);
	void SaveSettings();
}
