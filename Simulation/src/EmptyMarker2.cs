/// <summary>
/// Empty class with only a parameterless constructor and no state.
/// </summary>
sealed class EmptyMarker2
{
	public EmptyMarker2 ()
	{
	}
}
