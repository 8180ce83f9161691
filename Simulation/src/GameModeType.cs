/// <summary>
/// Match kinds, from Normal at zero through Ranked, Pit, test and practice.
/// </summary>
public enum GameModeType
{
	Normal,
	Ranked,
	ClassicMode,
	Pit,
	TestMode,
	PraticeMode
}
