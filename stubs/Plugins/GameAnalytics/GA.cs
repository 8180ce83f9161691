// Stand-in for the GameAnalytics Unity SDK: its entry point. Events are kept in GA_Submit's queue;
// nothing is sent anywhere.
public static class GA
{
    public static readonly GA_API API = new GA_API();

    public static readonly GA_Settings SettingsGA = new GA_Settings();
}
