/*
 * Command that restarts the injected progress timer from the payload's start time. It uses the
 * timer's first delay when the payload's player id is the player, and its second delay otherwise.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class SelectWeaponCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    IntFloatPayload payload;
    [Svelto.IoC.Inject] internal TargetRegistry playerService { private get { return targetRegistry; } set { targetRegistry = value; } }
    TargetRegistry targetRegistry;
    [Svelto.IoC.Inject] internal ProgressTimer weaponService { private get { return timer; } set { timer = value; } }
    ProgressTimer timer;

    public ICommand Inject(object dependency)
    {
        // Inject must receive an IntFloatPayload before Execute runs, since any other type leaves
        // payload null and Execute reads its fields.
        payload = dependency as IntFloatPayload;
        return this;
    }

    public void Execute()
    {
        if (playerService.IsPlayer(TargetType.Player, payload.playerId))
        {
            weaponService.Begin(payload.startTime, weaponService.GetDelayOne());
        }
        else
        {
            weaponService.Begin(payload.startTime, weaponService.GetDelayTwo());
        }
    }
}
