/*
 * Per-request settings, defaulting to no headers, a resource-string name, and enabled, visible
 * flags.
 */
using System.Collections.Generic;

internal sealed class RequestOptions
{
    public Dictionary<string, string> headers = new Dictionary<string, string>();
    public string name = ResourceStrings.Lookup(-700099581);
    public bool isEnabled = true;
    public bool isVisible = true;
}
