/// <summary>
/// Subclasses AltitudeTicker only to make its tick interval 10; nothing else is changed.
/// </summary>
internal sealed class LevelUpRequestFallback : AltitudeTicker
{
	protected override int GetTickInterval() { return 10; }
}
