// Stand-in HTTP listener (shared by the stand-in servers): one request as the listener read it.
using System;
using System.Collections.Generic;

public class HttpRequest
{
    public string Method;
    /// <summary>The path without the query, e.g. "/api/13".</summary>
    public string Path;
    /// <summary>The query text after '?', or "".</summary>
    public string Query;
    public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public byte[] Body = new byte[0];

    public string Header(string name)
    {
        string value;
        return Headers.TryGetValue(name, out value) ? value : null;
    }
}
