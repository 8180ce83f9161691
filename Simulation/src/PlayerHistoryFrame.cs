/// <summary>
/// One frame of a player's history as the history buffers keep it: the time the frame stands
/// for. A frame not yet written holds a negative time.
/// </summary>
internal class PlayerHistoryFrame
{
	public float timeStamp = -1f;
}
