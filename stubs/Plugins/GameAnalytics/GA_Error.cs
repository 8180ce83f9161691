// Stand-in for the GameAnalytics Unity SDK: error events.
using System.Collections.Generic;

public sealed class GA_Error
{
    public enum SeverityType
    {
        critical,
        error,
        warning,
        info,
        debug
    }

    public void NewEvent(SeverityType severity, string message)
    {
        GA_Submit.Add(GA_Submit.CategoryType.GA_Error, new Dictionary<string, object> { { "severity", severity.ToString() }, { "message", message } });
    }
}
