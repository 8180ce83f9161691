/*
 * The settings of the game mode being played, as the server last sent them (kept in
 * CachedGameData): the fusion towers' protonium by tower, the kill bonuses, and the minute marks
 * and top value of the time multiplier.
 */
internal sealed class MasterMode
{
    public AudioBufferData GetCurrentMasterMode()
    {
        return CachedGameData.mapData;
    }
}
