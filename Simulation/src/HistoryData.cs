using System.Collections.Generic;

/// <summary>
/// The player's recent save records, oldest first, as the server returned them.
/// </summary>
internal sealed class HistoryData
{
    public List<SaveRecord> records;
}
