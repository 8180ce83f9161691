// Stand-in for the GameAnalytics Unity SDK: the user the events are about.
public sealed class GA_GenericInfo
{
    public string UserID { get; private set; }

    public void SetCustomUserID(string customID)
    {
        UserID = customID;
    }
}
