using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal abstract partial class ChatMessage2
{
    /// <summary>
    /// Filled once by the static constructor, before any instance is created.
    /// </summary>
    protected static Dictionary<PingKind, string> kindLabels;
    public readonly float creationTime;
    string _label;

    public ChatMessage2(string label)
    {
        SetLabel(label);
        // The creation time is taken from Time.time, so it is game time since startup.
        creationTime = Time.time;
    }

    static ChatMessage2()
    {
        Dictionary<PingKind, string> labels = new Dictionary<PingKind, string>();
        labels.Add(PingKind.Default, ResourceStrings.Lookup(-700098522));
        labels.Add(PingKind.Info, ResourceStrings.Lookup(-700098519));
        labels.Add(PingKind.Warning, ResourceStrings.Lookup(-700098536));
        labels.Add(PingKind.Alert, ResourceStrings.Lookup(-700098549));
        kindLabels = labels;
    }

    public virtual bool CanStart()
    {
        return true;
    }

    public virtual bool CanStop()
    {
        return true;
    }

    public string GetLabel()
    {
        return _label;
    }

    void SetLabel(string label)
    {
        _label = label;
    }

    internal static string GetCurrentKey()
    {
        return ServiceLocator.GetInstance().GetUserName();
    }

    internal void Rename(string label)
    {
        SetLabel(label);
    }

    public virtual string Describe(bool detailed)
    {
        return ToString();
    }

    /// <summary>
    /// Builds keys such as "&lt;secondary label&gt;-3" from the channel's secondary label and the
    /// index.
    /// </summary>
    protected static string BuildKey(ChatChannelKind channel, int index)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(EnumLabels.GetSecondaryLabel(channel));
        builder.Append('-');
        builder.Append(index.ToString());
        return builder.ToString();
    }

    /// <summary>
    /// An immutable snapshot of one ping's display settings and its channel position.
    /// </summary>
    internal struct PingInfo
    {
        public readonly string label;
        public readonly int count;
        public readonly bool isEnabled;
        public readonly bool isVisible;
        public readonly bool isPersistent;
        public readonly bool isHighlighted;
        public readonly ChatChannelKind channel;
        public readonly int channelIndex;

        public PingInfo(string label, int count, bool isEnabled, bool isVisible, bool isPersistent, bool isHighlighted, ChatChannelKind channel, int channelIndex)
        {
            this.label = label;
            this.count = count;
            this.isEnabled = isEnabled;
            this.isVisible = isVisible;
            this.isPersistent = isPersistent;
            this.isHighlighted = isHighlighted;
            this.channel = channel;
            this.channelIndex = channelIndex;
        }
    }
}
