using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;

/// <summary>
/// Keeps each player's battle stats by player id. Score and award updates add to a stat; the
/// initial stats the server sends set it. Also the base of commands that build a prefab by name
/// when they run.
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

    public void UpdatePlayerScore(int playerId, InGameStatId statId, uint amount)
    {
        RecordStat(playerId, statId, amount);
    }

    public void RecordStat(int playerId, InGameStatId statId, uint amount)
    {
        Dictionary<InGameStatId, uint> stats = StatsOf(playerId);
        uint current;
        stats.TryGetValue(statId, out current);
        stats[statId] = current + amount;
    }

    public void UpdateStat(int playerId, InGameStatId statId, uint value)
    {
        StatsOf(playerId)[statId] = value;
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
