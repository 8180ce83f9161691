// Stand-in for the GameAnalytics Unity SDK: business (purchase) events.
using System.Collections.Generic;

public sealed class GA_Business
{
    public void NewEvent(string eventName, string currency, int amount)
    {
        GA_Submit.Add(GA_Submit.CategoryType.GA_Purchase, new Dictionary<string, object> { { "event_id", eventName }, { "currency", currency }, { "amount", amount } });
    }
}
