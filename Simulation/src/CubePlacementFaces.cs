/// <summary>
/// Six per-face placement flags, each defaulting to true.
/// </summary>
public class CubePlacementFaces
{
	public bool up = true;

	public bool down = true;

	public bool left = true;

	public bool right = true;

	public bool back = true;

	public bool front = true;
}
