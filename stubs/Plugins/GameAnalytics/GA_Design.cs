// Stand-in for the GameAnalytics Unity SDK: design events (an id and an optional value).
using System.Collections.Generic;

public sealed class GA_Design
{
    public void NewEvent(string eventName)
    {
        GA_Submit.Add(GA_Submit.CategoryType.GA_Event, new Dictionary<string, object> { { "event_id", eventName } });
    }

    public void NewEvent(string eventName, float eventValue)
    {
        GA_Submit.Add(GA_Submit.CategoryType.GA_Event, new Dictionary<string, object> { { "event_id", eventName }, { "value", eventValue } });
    }
}
