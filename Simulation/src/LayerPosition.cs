/// <summary>
/// Names three layer positions, top, mid and bot, with count, valued 3, after them.
/// </summary>
internal enum LayerPosition
{
	top,
	mid,
	bot,
	count,
}
