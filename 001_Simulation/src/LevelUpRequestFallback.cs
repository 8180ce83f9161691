internal sealed class LevelUpRequestFallback : AltitudeTicker
{
	protected override int GetTickInterval { get { return 10; } }
}
