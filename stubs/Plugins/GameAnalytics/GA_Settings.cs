// Stand-in for the GameAnalytics Unity SDK: its settings (build and area names the events carry).
public sealed class GA_Settings
{
    public string Build;

    public string CustomArea { get; private set; }

    public void SetCustomArea(string customArea)
    {
        CustomArea = customArea;
    }
}
