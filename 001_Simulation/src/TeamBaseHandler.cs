using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server placed the two team bases: both positions are marked on the minimap.
/// </summary>
internal sealed class TeamBaseHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ProjectileSnapshot _payload;

    [Inject]
    public MinimapEngine Minimap { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ProjectileSnapshot;
        return this;
    }

    public void Execute()
    {
        for (int i = 0; i < _payload.positions.Length; i++)
        {
            Minimap.SetBasePosition(_payload.positions[i], false);
        }
    }
}
