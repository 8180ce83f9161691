/*
 * The overclocker of the battle: each player's gathered clock cycles and the level they reach (a
 * level is reached when the cycles gathered are at least the level's requirement, from the server's
 * level table). Listeners hear each player's new cycles (with the share of the way to the next
 * level) and each level reached. Clock cycles are awarded for battle events by the weight the
 * server gives the event's kind.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class AbilityService : IDependencyAware
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    public void OnDependenciesInjected()
    {
        RequestFactory.Create<IOverclockerLevelsRequest>()
                      .SetAnswer(new ServiceAnswer<Dictionary<uint, OverclockerLevelData>>(OnLevelsLoaded)).Execute();
    }

    public void AddLevelUpListener(Action<int, uint, OverclockerLevelData> listener)
    {
        _levelUp += listener;
    }

    public void RemoveLevelUpListener(Action<int, uint, OverclockerLevelData> listener)
    {
        _levelUp -= listener;
    }

    public void AddCycleChangedListener(Action<int, float, float, float> listener)
    {
        _cycleChanged += listener;
    }

    public void RemoveCycleChangedListener(Action<int, float, float, float> listener)
    {
        _cycleChanged -= listener;
    }

    /// <summary>
    /// The level the player has reached (0 before any).
    /// </summary>
    public int GetSlotIndex(int playerId)
    {
        int level;
        _levels.TryGetValue(playerId, out level);
        return level;
    }

    /// <summary>
    /// The clock cycles a level requires (0 for a level the table lacks).
    /// </summary>
    public float GetSlotValue(int level)
    {
        OverclockerLevelData levelData;
        if (_levelTable != null && _levelTable.TryGetValue((uint)level, out levelData))
            return levelData.clockCyclesRequired;
        return 0f;
    }

    /// <summary>
    /// Sets the player's clock cycles; with notify the listeners hear the new cycles and each level
    /// the player reaches.
    /// </summary>
    public void SetSlotValue(int playerId, float clockCycles, bool notify)
    {
        _cycles[playerId] = clockCycles;

        int level = GetSlotIndex(playerId);
        int reached = level;
        while (_levelTable != null && _levelTable.ContainsKey((uint)(reached + 1)) && clockCycles >= GetSlotValue(reached + 1))
            reached++;
        while (reached > 0 && clockCycles < GetSlotValue(reached))
            reached--;
        _levels[playerId] = reached;

        if (notify == false)
            return;

        float nextLevelCycles = GetSlotValue(reached + 1);
        float levelCycles = GetSlotValue(reached);
        float advancement = nextLevelCycles > levelCycles ? (clockCycles - levelCycles) / (nextLevelCycles - levelCycles) : 1f;
        if (_cycleChanged != null)
            _cycleChanged(playerId, nextLevelCycles, clockCycles, advancement);

        for (int newLevel = level + 1; newLevel <= reached; newLevel++)
        {
            if (_levelUp != null)
                _levelUp(playerId, (uint)newLevel, _levelTable[(uint)newLevel]);
        }
    }

    /// <summary>
    /// The clock cycles the player has gathered (0 before any).
    /// </summary>
    public float GetAwardedClockCycles(int playerId)
    {
        float clockCycles;
        _cycles.TryGetValue(playerId, out clockCycles);
        return clockCycles;
    }

    /// <summary>
    /// The clock cycles an event kind (its index) is worth per unit.
    /// </summary>
    public void SetItemWeight(int index, float weight, bool notify)
    {
        _weights[index] = weight;
    }

    /// <summary>
    /// The clock cycles an event of a kind earns for its amount: false when the kind has no weight.
    /// </summary>
    public bool TryCalculateClockCycles(int teamId, int cubeTypeId, CellKind kind, uint amount, out float clockCycles)
    {
        float weight;
        if (_weights.TryGetValue((int)kind, out weight) == false)
        {
            clockCycles = 0f;
            return false;
        }

        clockCycles = amount * weight;
        return true;
    }

    void OnLevelsLoaded(Dictionary<uint, OverclockerLevelData> levelTable)
    {
        _levelTable = levelTable;
    }

    Action<int, uint, OverclockerLevelData> _levelUp;
    Action<int, float, float, float> _cycleChanged;
    Dictionary<uint, OverclockerLevelData> _levelTable;
    readonly Dictionary<int, float> _cycles = new Dictionary<int, float>();
    readonly Dictionary<int, int> _levels = new Dictionary<int, int>();
    readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
}
