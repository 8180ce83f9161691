/// <summary>
/// The steps a garage scroll bar takes over its first frames: show the bar, update it, done.
/// </summary>
internal enum ScrollBarInitPhase
{
	One,
	Two,
	Three
}
