/// <summary>
/// Four corners, listed clockwise starting at top left.
/// </summary>
public enum CornerDirection
{
	TopLeft,
	TopRight,
	BottomRight,
	BottomLeft
}
