/*
 * Builds commands by type; the new() constraint requires a public parameterless constructor.
 */
using Svelto.Command;

internal interface CommandFactory2
{
    TCommand Build<TCommand>() where TCommand : global::Svelto.Command.ICommand, new();
}
