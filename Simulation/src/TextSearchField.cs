/// <summary>
/// Which field a text search looks in: all fields, player or name.
/// </summary>
public enum TextSearchField
{
	ALL,
	PLAYER,
	NAME
}
