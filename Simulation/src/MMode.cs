/// <summary>
/// Show or hide the map, with undefined as a third value.
/// </summary>
public enum MMode
{
	ShowMap,
	HideMap,
	undefined
}
