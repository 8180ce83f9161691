/// <summary>
/// Holds one snapshot of score, lives, kills, deaths and assists together with a timestamp; the
/// default constructor zeroes the counts and sets the timestamp to -1, and the copy constructor
/// duplicates every field of another instance.
/// </summary>
internal sealed class FrameCounters {
    public int Score;
    public int Lives;
    public int Kills;
    public int Deaths;
    public int Assists;
    private long timestamp;

    public FrameCounters() {
        SetTimestamp(-1L);
        Score = 0;
        Lives = 0;
        Kills = 0;
        Deaths = 0;
        Assists = 0;
    }

    public FrameCounters(FrameCounters other) {
        SetTimestamp(other.GetTimestamp());
        Score = other.Score;
        Lives = other.Lives;
        Kills = other.Kills;
        Deaths = other.Deaths;
        Assists = other.Assists;
    }

    public long GetTimestamp() {
        return timestamp;
    }

    public void SetTimestamp(long value) {
        timestamp = value;
    }
}
