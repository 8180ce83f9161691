/// <summary>
/// How search text is matched: contains, starts with, ends with or exact.
/// </summary>
public enum TextSearchMode
{
	CONTAINS,
	STARTS_WITH,
	ENDS_WITH,
	EXACT
}
