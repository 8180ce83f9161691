/// <summary>
/// Marks a movement part that is not driven locally in a multiplayer battle.
/// </summary>
public interface IDisableInMultiplayer
{
}
