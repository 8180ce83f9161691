/*
 * Holds a ping's name, duration and target. The constructor removes a prefix taken from the
 * resource table from the name.
 */
using System;

internal sealed class PingRequest
{
    public PingRequest(string name, float duration, PingTarget target)
    {
        this.pingName = PingRequest.StripPrefix(name);
        this.duration = duration;
        this.target = target;
    }

    /// <summary>
    /// Removes one leading copy of the prefix, so prefix P turns "Pname" into "name"; other names
    /// are returned unchanged.
    /// </summary>
    public static string StripPrefix(string name)
    {
        string prefix = ResourceStrings.Lookup(-700061297);
        string result;
        if (name.StartsWith(prefix))
        {
            result = name.Substring(prefix.Length);
        }
        else
        {
            result = name;
        }
        return result;
    }

    public string pingName;

    public float duration;

    public PingTarget target;
}
