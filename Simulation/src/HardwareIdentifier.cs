/*
 * Reports a step of the start-up funnel as an analytics event. The keys name the steps in the order
 * the log-in and the garage reach them.
 */

internal sealed class HardwareIdentifier
{
    public const string configKeyOne = "funnel_01_game_started";
    public const string configKeyTwo = "funnel_02_login_clicked";
    public const string configKeyThree = "funnel_03_login_succeeded";
    public const string configKeyFour = "funnel_04_eac_connected";
    public const string configKeyFive = "funnel_05_eac_validated";
    public const string configKeySix = "funnel_06_build_checked";
    public const string configKeySeven = "funnel_07_maintenance_requested";
    public const string configKeyEight = "funnel_08_user_validation_requested";
    public const string configKeyNine = "funnel_09_maintenance_retrieved";
    public const string configKeyTen = "funnel_10_user_validated";
    public const string configKeyEleven = "funnel_11_garages_validated";
    public const string configKeyTwelve = "funnel_12_loading_game_data";
    public const string configKeyThirteen = "funnel_13_garage_started";

    public void ReportIdentity(string step)
    {
        AchievementTracker.TrackEvent(step);
    }
}
