/*
 * Moderation console commands and the handling of incoming notices share one service path. Each
 * command handler checks the raw command line, takes a user name and sometimes a trailing duration
 * from it, prints a confirmation, and passes the result to SendNotice, which wraps it in a
 * ClientInfo request. Success and failure come back through OnNoticeSent and OnNoticeFailed. The
 * subscription is created only in OnDependenciesInjected, and OnFrameworkDestroyed unbinds it;
 * from then until unbinding it sends each incoming StampedMessage to OnNoticeReceived, which opens
 * a modal window.
 */
using System;
using System.Text;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Registers moderator and admin console commands for mute, unmute, suspend, unsuspend, warn and
/// note, and shows notices this player receives. Commands return false to signal bad usage and true
/// once they have handled the input, including a rejected duration.
/// </summary>
internal sealed class NoticeCommandHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    internal ConsoleCommandRegistry ConsoleCommands { get; private set; }

    [Inject]
    internal ChatPresenterBase ConsoleLogger { get; private set; }

    [Inject]
    internal RequestFactoryProxy ServiceRequestFactory { get; private set; }

    [Inject]
    internal NotificationSourceFactory NotificationSourceFactory { get; private set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Each registration pairs a looked-up command name with a permission level, a second
        // looked-up string and a handler. Mute, unmute, warn and note need Moderator; suspend and
        // unsuspend need Admin.
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700095391), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Moderator, ResourceStrings.Lookup(-700095405), OnMuteCommand);
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700095014), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Moderator, ResourceStrings.Lookup(-700095030), OnUnmuteCommand);
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700095186), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Admin, ResourceStrings.Lookup(-700095216), OnSuspendCommand);
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700095156), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Admin, ResourceStrings.Lookup(-700094788), OnUnsuspendCommand);
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700094830), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Moderator, ResourceStrings.Lookup(-700094823), OnWarnCommand);
        ConsoleCommands.RegisterCommand(ResourceStrings.Lookup(-700094727), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Moderator, ResourceStrings.Lookup(-700094740), OnNoteCommand);

        // The subscription is kept in a field so that OnFrameworkDestroyed can unbind it. Bind
        // sends NotificationEvent payloads of type StampedMessage to OnNoticeReceived.
        _subscription = NotificationSourceFactory.Create();
        _subscription.Bind<NotificationEvent, StampedMessage>(OnNoticeReceived);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Does nothing if injection never ran, and nothing on a second call, because the field is
        // cleared after unbinding.
        if (_subscription != null)
        {
            _subscription.UnbindAll();
            _subscription = null;
        }
    }

    /// <summary>
    /// For example, arguments made of a reason, then the separator, then 5 give duration 5 and a
    /// reason of the text before the last separator. Arguments with no separator keep duration 1
    /// and use the whole string as the reason.
    /// </summary>
    bool OnMuteCommand(string commandLine)
    {
        if (StringExtensions.IsBlank(commandLine))
            return false;

        string userName;
        string arguments;
        ConsoleCommandRegistry.SplitCommandLine(commandLine, out userName, out arguments);
        if (StringExtensions.IsBlank(userName))
            return false;

        string reason = null;
        // Mute duration defaults to 1 when no valid trailing number is given.
        int duration = 1;
        if (!StringExtensions.IsBlank(arguments))
        {
            int separatorIndex = arguments.LastIndexOf(ResourceStrings.Lookup(-700094770), StringComparison.Ordinal);
            // When there is no separator, separatorIndex is -1, so Substring(0) returns the whole
            // argument string; the -1 check must stay first in the condition.
            string durationText = arguments.Substring(separatorIndex + 1);
            if (separatorIndex != -1 && int.TryParse(durationText, out duration))
            {
                if (duration < 1)
                {
                    // A zero or negative duration is reported on the console and still counts as
                    // handled. True is returned without sending anything.
                    ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094922));
                    return true;
                }
                reason = arguments.Substring(0, separatorIndex);
            }
            else
            {
                // This reset is needed because a failed int.TryParse still writes 0 into duration.
                duration = 1;
                reason = arguments;
            }

            // A reason is only required for durations above 1.
            if (duration > 1 && StringExtensions.IsBlank(reason))
                return false;

            int numericReason;
            // A purely numeric reason is rejected as malformed input, for example when a number
            // was passed without a separator.
            if (int.TryParse(reason, out numericReason))
                return false;
        }

        // The confirmation formats userName and duration, then adds one of two suffixes. Reason
        // stays null only when arguments were blank.
        string message = string.Format(ResourceStrings.Lookup(-700094945), userName, duration);
        if (reason != null)
            message += string.Format(ResourceStrings.Lookup(-700094853), reason);
        else
            message += ResourceStrings.Lookup(-700094893);

        ConsoleLogger.ShowMessage(message);
        // A mute goes out with isActive false and the parsed duration.
        SendNotice(userName, new StampedMessage(MessageKind.Mute, reason), duration, false);
        return true;
    }

    bool OnUnmuteCommand(string userName)
    {
        if (StringExtensions.IsBlank(userName))
            return false;

        // A target that contains the separator counts as bad usage, because this command takes
        // only a user name.
        if (userName.Contains(ResourceStrings.Lookup(-700094770)))
            return false;

        ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094538) + userName);
        // Unmute reuses the Mute kind with an empty text, a zero duration and isActive set to
        // true.
        SendNotice(userName, new StampedMessage(MessageKind.Mute, string.Empty), 0, true);
        return true;
    }

    bool OnSuspendCommand(string commandLine)
    {
        if (StringExtensions.IsBlank(commandLine))
            return false;

        string userName;
        string arguments;
        ConsoleCommandRegistry.SplitCommandLine(commandLine, out userName, out arguments);
        if (StringExtensions.IsBlank(userName))
            return false;
        if (StringExtensions.IsBlank(arguments))
            return false;

        string reason;
        int duration;
        // The parse follows mute, with two differences: blank arguments are rejected and a reason
        // is always required.
        int separatorIndex = arguments.LastIndexOf(ResourceStrings.Lookup(-700094770), StringComparison.Ordinal);
        string durationText = arguments.Substring(separatorIndex + 1);
        if (separatorIndex != -1 && int.TryParse(durationText, out duration))
        {
            if (duration < 1)
            {
                ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094555));
                return true;
            }
            reason = arguments.Substring(0, separatorIndex);
        }
        else
        {
            // Without a valid duration the suspension is open-ended, shown by -1, and the whole
            // argument string becomes the reason.
            duration = -1;
            reason = arguments;
        }

        if (StringExtensions.IsBlank(reason))
            return false;

        int numericReason;
        if (int.TryParse(reason, out numericReason))
            return false;

        string message = string.Format(ResourceStrings.Lookup(-700094582), userName);
        // An open-ended suspension (-1) takes a fixed suffix. A timed one formats the duration
        // into a second suffix; for example, 3 gives that format filled with 3.
        if (duration < 0)
            message += ResourceStrings.Lookup(-700094489);
        else
            message += string.Format(ResourceStrings.Lookup(-700094510), duration);
        message += string.Format(ResourceStrings.Lookup(-700094853), reason);

        ConsoleLogger.ShowMessage(message);
        // The open-ended value -1 is sent as-is in ClientInfo.Level.
        SendNotice(userName, new StampedMessage(MessageKind.Suspension, reason), duration, false);
        return true;
    }

    bool OnUnsuspendCommand(string userName)
    {
        // As with unmute, a blank userName is rejected before the separator check.
        if (StringExtensions.IsBlank(userName))
            return false;

        if (userName.Contains(ResourceStrings.Lookup(-700094770)))
            return false;

        ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094516) + userName);
        // This mirrors unmute: Suspension kind, empty text, zero duration and isActive true.
        SendNotice(userName, new StampedMessage(MessageKind.Suspension, string.Empty), 0, true);
        return true;
    }

    bool OnWarnCommand(string commandLine)
    {
        string userName;
        string text;
        ConsoleCommandRegistry.SplitCommandLine(commandLine, out userName, out text);
        // Warn and note take no duration, so SendNotice gets 0. Both the user name and the text
        // must be non-blank.
        if (StringExtensions.IsBlank(userName) || StringExtensions.IsBlank(text))
            return false;

        ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094663) + userName + ResourceStrings.Lookup(-700094680) + text + ResourceStrings.Lookup(-700094715));
        SendNotice(userName, new StampedMessage(MessageKind.Warning, text), 0, false);
        return true;
    }

    bool OnNoteCommand(string commandLine)
    {
        string userName;
        string text;
        ConsoleCommandRegistry.SplitCommandLine(commandLine, out userName, out text);
        if (StringExtensions.IsBlank(userName) || StringExtensions.IsBlank(text))
            return false;

        // The note confirmation puts the text before the user name, the reverse of the warn
        // message.
        ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094707) + text + ResourceStrings.Lookup(-700094599) + userName);
        SendNotice(userName, new StampedMessage(MessageKind.Note, text), 0, false);
        return true;
    }

    void SendNotice(string userName, StampedMessage message, int duration, bool isActive)
    {
        // Name is the target user and Owner carries the kind and text. Level is the duration: 0
        // for warn, note and both lift commands, -1 for an open-ended suspension. IsActive is true
        // only for unmute and unsuspend.
        ClientInfo info = new ClientInfo();
        info.Name = userName;
        info.Owner = message;
        info.Level = duration;
        info.IsActive = isActive;

        // The answer sends success to OnNoticeSent with the captured userName and message, and
        // failure to OnNoticeFailed.
        ServiceRequestFactory.Create<NoticeServiceRequest, ClientInfo>(info)
            .SetAnswer(new ServiceAnswer(() => OnNoticeSent(userName, message), OnNoticeFailed))
            .Execute();
    }

    void OnNoticeFailed(ServiceBehaviour behaviour)
    {
        ChatError error = behaviour as ChatError;
        // Known chat reason codes are shown as console text; unexpected or non-chat failures open
        // the standard error window.
        if (error != null && error.GetReasonCode() != ChatReasonCode.STR_CHAT_REASON_UNEXPECTED_ERROR)
        {
            // The reason code's enum name, from ToString, is the key looked up in the string
            // table.
            ConsoleLogger.ShowMessage(StringTableBase<StringTable>.Instance.GetString(error.GetReasonCode().ToString()));
        }
        else
        {
            ErrorWindow.ShowStandardErrorWindow(behaviour);
        }
    }

    void OnNoticeSent(string userName, StampedMessage message)
    {
        // Both arguments go unused, so every success shows the same looked-up text.
        ConsoleLogger.ShowMessage(ResourceStrings.Lookup(-700094611));
    }

    void OnNoticeReceived(StampedMessage notice)
    {
        string headerKey;
        string buttonKey;
        string bodyKey;
        Action onClose;

        // headerKey, buttonKey and bodyKey are string table keys resolved further down, not
        // display text. Warning and mute share the same button key.
        switch (notice.Source)
        {
            case MessageKind.Warning:
                headerKey = ResourceStrings.Lookup(-700095288);
                buttonKey = ResourceStrings.Lookup(-700094656);
                bodyKey = ResourceStrings.Lookup(-700096323);
                // The lambda captures notice, so closing the window sends that same message object
                // back as the acknowledgement.
                onClose = () => AcknowledgeNotice(notice);
                break;
            case MessageKind.Mute:
                headerKey = ResourceStrings.Lookup(-700096363);
                buttonKey = ResourceStrings.Lookup(-700094656);
                bodyKey = ResourceStrings.Lookup(-700096381);
                onClose = () => AcknowledgeNotice(notice);
                break;
            case MessageKind.Suspension:
                headerKey = ResourceStrings.Lookup(-700096264);
                buttonKey = ResourceStrings.Lookup(-700096300);
                bodyKey = ResourceStrings.Lookup(-700096314);
                // Closing a suspension notice quits the application, while warnings and mutes send
                // an acknowledgement instead.
                onClose = ApplicationQuitter.QuitNow;
                break;
            default:
                // Notes and any other kinds are not expected to arrive through this subscription,
                // so they throw.
                throw new Exception(ResourceStrings.Lookup(-700096451));
        }

        StringBuilder builder = new StringBuilder();
        // The body fills a looked-up format with two values: the localised body text, and the
        // result of a replace-string call that puts notice.Text into another looked-up entry.
        builder.AppendFormat(ResourceStrings.Lookup(-700096490),
            StringTableBase<StringTable>.Instance.GetString(bodyKey),
            StringTableBase<StringTable>.Instance.GetReplaceString(ResourceStrings.Lookup(-700096488), ResourceStrings.Lookup(-700096504), notice.Text));

        string header = StringTableBase<StringTable>.Instance.GetString(headerKey);
        string button = StringTableBase<StringTable>.Instance.GetString(buttonKey);

        // Notices reuse the error window, with the chosen close action passed in through
        // GenericErrorData.
        ErrorWindow.ShowErrorWindow(new GenericErrorData(header, builder.ToString(), button, onClose), null, false);
    }

    void AcknowledgeNotice(StampedMessage notice)
    {
        // The received StampedMessage goes back as an IPhotonOperation request with no answer
        // attached, so its result is not observed here.
        ServiceRequestFactory.Create<IPhotonOperation, StampedMessage>(notice).Execute();
    }

    /// <summary>
    /// Null before OnDependenciesInjected and again after OnFrameworkDestroyed.
    /// </summary>
    NotificationSubscription _subscription;
}
