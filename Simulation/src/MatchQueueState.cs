/// <summary>
/// Stores the last queue tier and game mode. HasData becomes true on the first Set, and
/// MeetsRequirement holds when tier is at least requiredTier, for example 3 against 3.
/// </summary>
sealed class MatchQueueState
{
    public uint Tier { get; private set; }
    public GameModeType GameMode { get; private set; }
    public bool HasData { get; private set; }
    public bool MeetsRequirement { get; private set; }

    public void Set(uint tier, uint requiredTier, GameModeType gameMode)
    {
        Tier = tier;
        GameMode = gameMode;
        HasData = true;
        MeetsRequirement = tier >= requiredTier;
    }
}
