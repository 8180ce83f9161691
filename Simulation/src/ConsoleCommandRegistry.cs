using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class ConsoleCommandRegistry
{
    /// <summary>
    /// Keys are stored lowercased; lookups in TryExecute lowercase too, so names match
    /// case-insensitively.
    /// </summary>
    private readonly Dictionary<string, RegisteredCommand> _commands = new Dictionary<string, RegisteredCommand>();

    [Svelto.IoC.Inject]
    internal ChatPresenterBase Log { private get; set; }

    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }

    public ConsoleCommandRegistry()
    {
        RegisterCommand(ResourceStrings.Lookup(-700098373), RegisteredCommand.CommandPermission.Hidden, StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098386)), delegate (string s)
        {
            RequestCallerRoles(ShowCallerRoles);
            return true;
        });
    }

    /// <summary>
    /// Every execution first asks the server for the caller's roles, so commands run asynchronously
    /// and only after that answer.
    /// </summary>
    public void ExecuteCommand(string command)
    {
        string capturedCommand = command;
        RequestCallerRoles(delegate (CallerRoles roles)
        {
            // Failure to find, or lack of permission, both produce the same message.
            if (!TryExecute(capturedCommand, roles))
            {
                Log.ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096701)));
            }
        });
    }

    public static void SplitCommandLine(string line, out string command, out string arguments)
    {
        // Splits at the first separator only; everything after it, including further separators,
        // becomes the argument string.
        int separator = line.IndexOf(ResourceStrings.Lookup(-700094770), StringComparison.Ordinal);
        if (separator != -1)
        {
            command = line.Substring(0, separator);
            // Skips exactly one character, so this assumes the separator is a single character.
            arguments = line.Substring(separator + 1);
            return;
        }
        command = line;
        arguments = string.Empty;
    }

    public void RegisterCommand(string name, RegisteredCommand.CommandPermission permission, string description, Func<string, bool> handler)
    {
        // Add throws on a duplicate name, so each command can be registered only once.
        name = name.ToLower();
        RegisteredCommand value = new RegisteredCommand(permission, handler, description);
        _commands.Add(name, value);
    }

    /// <summary>
    /// Unlike registration, the name is not lowercased here, so it must be passed in lowercase to
    /// be found.
    /// </summary>
    public void UnregisterCommand(string name)
    {
        if (!_commands.ContainsKey(name))
        {
            Utility.Console.LogWarning(string.Format(ResourceStrings.Lookup(-700098426), name));
            return;
        }
        _commands.Remove(name);
    }

    private bool TryExecute(string line, CallerRoles roles)
    {
        if (string.IsNullOrEmpty(line))
        {
            return false;
        }
        string command;
        string arguments;
        SplitCommandLine(line, out command, out arguments);

        command = command.ToLower();
        RegisteredCommand registered;
        if (_commands.TryGetValue(command, out registered))
        {
            if (registered.IsAllowedFor(roles))
            {
                if (!registered.InvokeHandler(arguments))
                {
                    // A handler returning false means the arguments were wrong, so the usage
                    // description is echoed; the command still counts as executed.
                    Log.ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098327)) + ResourceStrings.Lookup(-700094770) + registered.Description);
                }
                return true;
            }
            return false;
        }
        return false;
    }

    private void RequestCallerRoles(Action<CallerRoles> onRoles)
    {
        RequestFactory.Create<ConsoleCommandRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<CallerRoles>(onRoles, ErrorWindow.ShowStandardErrorWindow)).Execute();
    }

    internal void Echo(string message)
    {
        Log.ShowMessage(message);
    }

    public struct RegisteredCommand
    {
        public enum CommandPermission
        {
            Release,
            Dev,
            DevAwbw,
            Hidden,
            Everyone = Hidden,
            Moderator = DevAwbw,
            Admin = Dev
        }

        readonly CommandPermission _permission;
        /// <summary>
        /// Only a weak reference to the handler's object is kept, so registration does not keep
        /// that object alive.
        /// </summary>
        readonly WeakReference _target;
        readonly MethodInfo _method;
        public readonly string Description;

        public RegisteredCommand(CommandPermission permission, Func<string, bool> handler, string description)
        {
            _permission = permission;
            _target = new WeakReference(handler.Target);
            _method = handler.Method;
            Description = description;
        }

        /// <summary>
        /// Each level widens who may run it: Release needs the user role, Dev also lets moderators
        /// in, DevAwbw also admins; Hidden, the default, allows everyone.
        /// </summary>
        public bool IsAllowedFor(CallerRoles roles)
        {
            switch (_permission)
            {
                case CommandPermission.DevAwbw:
                    return roles.IsAdmin || roles.IsModerator || roles.IsUser;
                case CommandPermission.Dev:
                    return roles.IsModerator || roles.IsUser;
                case CommandPermission.Release:
                    return roles.IsUser;
                default:
                    return true;
            }
        }

        public bool InvokeHandler(string arguments)
        {
            // If the target has been collected this is null, and invoking an instance method on
            // null throws.
            object target = _target.Target;

            return (bool)_method.Invoke(target, new string[]
            {
                arguments
            });
        }
    }
}
