/// <summary>
/// Formats battle stat values for the stats panel's labels.
/// </summary>
internal static class StatFormatter
{
    public static string FormatStreakTitle(uint streak)
    {
        return streak.ToString();
    }
}
