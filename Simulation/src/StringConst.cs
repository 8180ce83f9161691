/// <summary>
/// Names the wing audio uses: the object its source sits on, its sound event and the event's
/// pitch parameter. The names are opaque tokens.
/// </summary>
internal static class StringConst
{
	public const string WINGAUDIO_OBJ = nameof(WINGAUDIO_OBJ);

	public const string WINGAUDIO_EVENT = nameof(WINGAUDIO_EVENT);

	public const string WINGAUDIO_PITCH = nameof(WINGAUDIO_PITCH);
}
