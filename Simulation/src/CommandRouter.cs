using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;

/// <summary>
/// Keeps each player's battle stats by player id: the server's score, award and initial stats
/// updates carry a stat's value so far, which replaces the one kept (as the player's experience
/// so far replaces the last in the level advancement). Also the base of commands that build a
/// prefab by name when they run.
/// </summary>
internal class CommandRouter : Svelto.Command.ICommand
{
    readonly Dictionary<int, Dictionary<InGameStatId, uint>> _stats = new Dictionary<int, Dictionary<InGameStatId, uint>>();

    [Inject]
    public IGameObjectFactory commandFactory { protected get; set; }

    public void Execute()
    {
        OnExecute();
    }

    protected virtual void OnExecute()
    {
    }

    public void UpdatePlayerScore(int playerId, InGameStatId statId, uint value)
    {
        RecordStat(playerId, statId, value);
    }

    public void RecordStat(int playerId, InGameStatId statId, uint value)
    {
        StatsOf(playerId)[statId] = value;
    }

    public void UpdateStat(int playerId, InGameStatId statId, uint value)
    {
        StatsOf(playerId)[statId] = value;
    }

    /// <summary>
    /// The ids of the players with stats.
    /// </summary>
    public ICollection<int> GetPlayerIds()
    {
        return _stats.Keys;
    }

    public IDictionary<InGameStatId, uint> GetStats(int playerId)
    {
        return StatsOf(playerId);
    }

    Dictionary<InGameStatId, uint> StatsOf(int playerId)
    {
        Dictionary<InGameStatId, uint> stats;
        if (!_stats.TryGetValue(playerId, out stats))
        {
            stats = new Dictionary<InGameStatId, uint>();
            _stats[playerId] = stats;
        }
        return stats;
    }
}
