/*
 * Gives the character's updater, if one is registered, half the time since the ping event's
 * timestamp. With Time.time at 10.4 and a timestamp of 10.0, it passes 0.2. Unknown characters are
 * ignored.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;

internal sealed class PingUpdateCommand : IInjectableCommand<object>
{
    public PingUpdateCommand()
    {
    }

    [Inject]
    public MachineUpdaterRegistry MachineUpdaters { get; set; }

    public ICommand Inject(object parameter)
    {
        // A parameter of any other type leaves cmd null, and Execute then throws.
        cmd = parameter as ClientPingEventArgs;
        return this;
    }

    public void Execute()
    {
        if (MachineUpdaters.HasUpdater(cmd.charId))
        {
            float restartTime = (Time.time - cmd.timestampSeconds) * 0.5f;
            var com = MachineUpdaters.GetUpdater(cmd.charId);
            com.SetPing(restartTime);
        }
    }

    private ClientPingEventArgs cmd;
}
