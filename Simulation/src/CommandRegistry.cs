/*
 * Maps tokens to lists of commands. DispatchWithHandler registers a command under a token,
 * creating the list on first use. The two Dispatch overloads run every command registered under
 * that token, and the second overload first hands the messages over.
 */
using System.Collections.Generic;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;

/// <summary>
/// Custom event dispatcher. Lightweight solution we can use for event communication
/// </summary>
internal sealed class CommandRegistry : ICommandDispatcher
{
    /// <summary>
    /// Keyed by object, so a value-type token is boxed and matched by Equals.
    /// </summary>
    private Dictionary<object, FasterList<ICommand>> _commandClasses = new Dictionary<object, FasterList<ICommand>>();

    public void DispatchWithHandler<T>(T token, ICommand command)
    {
        DispatchWithHandler<T, ICommand>(token, command, _commandClasses);
    }

    public void Enqueue<T>(T token, ICommand command)
    {
        Enqueue<T, ICommand>(token, command, _commandClasses);
    }

    public void Dispatch<T>(T token)
    {
        FasterList<ICommand> commands;
        if (_commandClasses.TryGetValue(token, out commands))
            for (int i = commands.Count - 1; i >= 0; i--)
                commands[i].Execute();
    }

    public void Dispatch<T>(T token, params object[] messages)
    {
        FasterList<ICommand> commands;
        if (_commandClasses.TryGetValue(token, out commands))
            for (int i = commands.Count - 1; i >= 0; i--)
            {
                ICommand value = commands[i];
                // A single-value command gets only messages[0], so this overload needs at least
                // one message whenever such a command is registered. A multi-value command gets
                // the whole array.
                if (value is IInjectableCommand<object>)
                    (value as IInjectableCommand<object>).Inject(messages[0]);
                else if (value is IMultiInjectableCommand)
                    (value as IMultiInjectableCommand).Inject(messages);

                value.Execute();
            }
    }

    private void Enqueue<T, C>(T token, C command, Dictionary<object, FasterList<C>> commandClasses)
    {
        if (commandClasses.ContainsKey(token))
        {
            commandClasses[token].UnorderredRemove(command);
            if (commandClasses[token].Count == 0)
                commandClasses.Remove(token);
        }
    }

    private void DispatchWithHandler<T, C>(T token, C command, Dictionary<object, FasterList<C>> commandClasses)
    {
        FasterList<C> commands;
        if (!commandClasses.TryGetValue(token, out commands))
        {
            commands = new FasterList<C>();
            commandClasses.Add(token, commands);
        }
        commands.Add(command);
    }
}
