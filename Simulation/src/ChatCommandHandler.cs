/*
 * Registers two console commands that add or remove a player name from a name list held by a
 * service, and mirrors that list locally in userNames. After injection it registers both commands
 * and sends one request whose answer fills userNames. Each command checks the local list first and
 * then sends an add or remove request. An enabled answer to either request replaces userNames with
 * the list it carries. The command handlers return false only for empty arguments; every other
 * path returns true, including when the command is refused locally.
 */
using Svelto.ECS;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class ChatCommandHandler : IDependencyAware
{
    Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

    [Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        get { return requestFactory; }
        private set { requestFactory = value; }
    }

    ConsoleCommandRegistry commandRegistry;

    [Inject]
    internal ConsoleCommandRegistry CommandRegistry
    {
        get { return commandRegistry; }
        private set { commandRegistry = value; }
    }

    RequestFactoryProxy serviceContext;

    [Inject]
    internal RequestFactoryProxy ServiceContext
    {
        get { return serviceContext; }
        private set { serviceContext = value; }
    }

    ChatPresenterBase chatLog;

    [Inject]
    internal ChatPresenterBase ChatLog
    {
        get { return chatLog; }
        private set { chatLog = value; }
    }

    /// <summary>
    /// Starts empty, so ContainsUser and both commands see no names until the list request sent at
    /// setup answers. The list is only ever replaced as a whole, never edited in place: by that
    /// answer and by each enabled promote or demote answer.
    /// </summary>
    IList<string> userNames = new List<string>();

    /// <summary>
    /// Runs once the injected properties are set, because it needs CommandRegistry and
    /// ServiceContext. Commands issued before the list answer arrives check against the initial
    /// empty list.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {       
        CommandRegistry.RegisterCommand(ResourceStrings.Lookup(-700113526), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Release, ResourceStrings.Lookup(-700113410), OnPromoteCommand);
        CommandRegistry.RegisterCommand(ResourceStrings.Lookup(-700113450), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Release, ResourceStrings.Lookup(-700113448), OnDemoteCommand);

        ServiceContext.Create<CubeListRequest>()
                .SetAnswer(new ServiceAnswer<IList<string>>(
                        lobbyUserData =>
                        {
                            userNames = lobbyUserData;
                        },
                        (ServiceBehaviour error) =>
                        {
                            // A failed list load is reported to both the remote log and the local
                            // console, and userNames keeps its current value.
                            RemoteLogger.LogErrorWithDefaults(error.errorTitle, error.errorBody, null, null);
                            Utility.Console.LogError(error.errorTitle + ResourceStrings.Lookup(-700094770) + error.errorBody);
                        }))
                .Execute();
    }

    public bool ContainsUser(string userName)
    {
        return userNames.Contains(userName);
    }

    bool OnPromoteCommand(string args)
    {
        if (string.IsNullOrEmpty(args))
        {
            return false;
        }

        // Only the first space-separated word is used, so "Bob extra" promotes "Bob". A leading
        // space yields an empty name, because Split keeps the empty first piece.
        string playerNameToPromote = args.Split(' ')[0];

        // The self-check compares case-insensitively, but the list check below is case-sensitive,
        // so "bob" passes that check when the list holds "Bob".
        if (playerNameToPromote.ToLower() == ServiceLocator.GetInstance().GetUserName().ToLower())
        {
            CommandRegistry.Echo(ResourceStrings.Lookup(-700113602));
            return true;
        }

        if (userNames.Contains(playerNameToPromote))
        {
            CommandRegistry.Echo(ResourceStrings.Lookup(-700113634));
            return true;
        }

        // Sends the add request without touching userNames; the list changes only in OnPromoted
        // once an answer comes back.
        ServiceContext.Create<FriendAddRequest, string>(playerNameToPromote)
                .SetAnswer(new ServiceAnswer<MessageOptions>(
                        OnPromoted,
                        error =>
                        {
                            // A failure whose reason code says the user does not exist is shown in
                            // the chat log; every other failure opens the standard error window.
                            var errorBehaviour = error as ChatError;
                            if (errorBehaviour.GetReasonCode() == ChatReasonCode.STR_CHAT_REASON_USER_DOES_NOT_EXIST)
                            {
                                ChatLog.ShowMessage(ResourceStrings.Lookup(-700113583));
                            }
                            else
                            {
                                ErrorWindow.ShowStandardErrorWindow(error);
                            }
                        }))
                .Execute();

        return true;
    }

    /// <summary>
    /// IsEnabled decides the outcome: either the answer's Tags become the new name list and a
    /// confirmation goes to the chat log, or the answer's Title is echoed to the console.
    /// </summary>
    void OnPromoted(MessageOptions options)
    {
        if (options.IsEnabled)
        {
            userNames = options.Tags;
            ChatLog.ShowMessage(ResourceStrings.Lookup(-700113561));
        }
        else
        {
            CommandRegistry.Echo(options.Title);
        }
    }

    bool OnDemoteCommand(string args)
    {
        if (string.IsNullOrEmpty(args))
        {
            return false;
        }

        string playerNameToDemote = args.Split(' ')[0];

        // Unlike promote there is no self-check here. The name must already be in the local list,
        // compared case-sensitively.
        if (!userNames.Contains(playerNameToDemote))
        {
            CommandRegistry.Echo(ResourceStrings.Lookup(-700113232));
            return true;
        }

        ServiceContext.Create<FriendRemoveRequest, string>(playerNameToDemote)
                .SetAnswer(new ServiceAnswer<MessageOptions>(
                        OnDemoted,
                        ErrorWindow.ShowStandardErrorWindow))
                .Execute();

        return true;
    }

    /// <summary>
    /// Mirrors OnPromoted, but shows the demote confirmation text.
    /// </summary>
    void OnDemoted(MessageOptions options)
    {
        if (options.IsEnabled)
        {
            userNames = options.Tags;
            ChatLog.ShowMessage(ResourceStrings.Lookup(-700113251));
        }
        else
        {
            CommandRegistry.Echo(options.Title);
        }
    }

    void OnRequestFailed(ServiceBehaviour error)
    {
        ErrorWindow.ShowStandardErrorWindow(error);
    }
}
