/*
 * Starts a burst effect for the requested owner, then plays one effect per shot, with a separate
 * effect for the last shot. Inject must be given a BurstFireRequest before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class BurstFireCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    BurstFireRequest _request;

    [Inject]
    public EffectService Effects { private get; set; }

    public ICommand Inject(object dependency)
    {
        _request = dependency as BurstFireRequest;
        return this;
    }

    public void Execute()
    {
        Effects.StartBurst(_request.ownerId, _request.shotCount);

        int shotCount = (int)_request.shotCount;

        // A shot count of zero or less plays no shot effects after the burst start.
        for (int shot = 1; shot <= shotCount; shot++)
        {
            if (shot == shotCount)
            {
                Effects.PlayFinalShot(_request.ownerId);
            }
            else
            {
                Effects.PlayShot(_request.ownerId);
            }
        }
    }
}
