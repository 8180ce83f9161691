/// <summary>
/// Mouse buttons left, right and middle as zero to two, which matches Unity's button numbering.
/// </summary>
public enum MouseButton
{
	LEFT,
	RIGHT,
	MIDDLE
}
