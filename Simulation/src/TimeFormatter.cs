/*
 * Formats a count of seconds as minutes and seconds, or as hours, minutes and seconds, by flooring
 * each unit.
 */
using UnityEngine;

static class TimeFormatter
{
    public static string FormatMinutesSeconds(float timeInSeconds)
    {
        var minutes = Mathf.FloorToInt(timeInSeconds / 60f);
        var seconds = Mathf.FloorToInt(timeInSeconds - minutes * 60);
        // Only seconds are zero-padded: 125.7 gives 2 minutes and floor(5.7) = 5 seconds, so the
        // result is "2:05".
        return minutes+":"+seconds.ToString("00");
    }
    public static string FormatHoursMinutesSeconds(int timeInSeconds)
    {
        var minutes = Mathf.FloorToInt(timeInSeconds / 60f);
        var seconds = Mathf.FloorToInt(timeInSeconds - minutes * 60);

        var hours = Mathf.FloorToInt(minutes / 60f);
        var min = Mathf.FloorToInt(minutes - hours * 60);

        // Hours have no upper limit: 3725 gives 62 minutes and 5 seconds, which become 1 hour and
        // 2 minutes, so the result is "1:02:05".
        return hours + ":" + min.ToString("00") + ":" + seconds.ToString("00");
    }
}
