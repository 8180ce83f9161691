using System;
using System.Collections.Generic;

/// <summary>
/// The other half of the chat line base: the text shown for a line and the kinds of notification
/// line with their colour tags.
/// </summary>
internal abstract partial class ChatMessage2
{
    internal enum NotificationType
    {
        Info
    }

    /// <summary>
    /// Colour tag opened before a notification line of each type.
    /// </summary>
    protected static readonly Dictionary<NotificationType, string> NotificationTypeColors = new Dictionary<NotificationType, string>
    {
        { NotificationType.Info, "[ffffff]" }
    };

    /// <summary>
    /// How long ago the line was made, in game time, as minutes and seconds.
    /// </summary>
    protected string GetExpirationTime()
    {
        TimeSpan age = TimeSpan.FromSeconds(UnityEngine.Time.time - creationTime);
        return age.ToString("mm\\:ss");
    }

    public override string ToString()
    {
        return GetLabel();
    }
}
