using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A remote player's module became ready or stopped being ready: its ready effect is switched to match.
/// </summary>
internal sealed class ReadyEffectHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ModuleMessage _payload;

    [Inject]
    internal ModuleCooldownEngine Modules { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ModuleMessage;
        return this;
    }

    public void Execute()
    {
        Modules.SetModuleEnabled(_payload.IsEnabled, _payload.SlotIndex, _payload.rank, _payload.ModuleKind);
    }
}
