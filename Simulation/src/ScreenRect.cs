/// <summary>
/// A screen rectangle given by unsigned left, top, right and bottom edges.
/// </summary>
internal struct ScreenRect
{
	public uint Left;
	public uint Top;
	public uint Right;
	public uint Bottom;
}
