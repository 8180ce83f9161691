/// <summary>
/// A room entry's label with major and minor numbers.
/// </summary>
internal struct RoomEntry
{
	internal string Label;
	internal uint Major;
	internal uint Minor;
}
