/// <summary>
/// The six faces of a cube, plus Other for anything that is none of them.
/// </summary>
public enum CubeFace
{
	Up,
	Down,
	Front,
	Back,
	Right,
	Left,
	Other
}
