/// <summary>
/// Kinds of notice: warning, mute, suspension and note.
/// </summary>
internal enum MessageKind
{
	Warning,
	Mute,
	Suspension,
	Note,
}
