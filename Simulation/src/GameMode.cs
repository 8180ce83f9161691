/// <summary>
/// Top-level mode the game is in: building, multiplayer or single player.
/// </summary>
public enum GameMode
{
	Building,
	Multiplayer,
	Singleplayer
}
