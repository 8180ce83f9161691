/*
 * Plays the teleport effects described by a projectile state message, then dispatches that
 * message's target id through the int observable; Inject must supply the message before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class CubeCommand : IInjectableCommand<object>
{
    [Inject]
    internal TeleportController CubeOperations { private get; set; }

    [Inject]
    internal IntObservable Dispatcher { private get; set; }

    ProjectileStateMessage _msgInfo;

    public ICommand Inject(object data)
    {
        _msgInfo = data as ProjectileStateMessage;
        return this;
    }

    public void Execute()
    {
        CubeOperations.PlayTeleportEffects(_msgInfo.isActive, _msgInfo.targetId, _msgInfo.teamId);
        int id = _msgInfo.targetId;
        Dispatcher.Dispatch(ref id);
    }
}
