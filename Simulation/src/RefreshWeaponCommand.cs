/*
 * Passes the sequence and buff list from a PlayerBuffsPayload to the injected player-buffs
 * gateway. Inject must supply that payload before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class RefreshWeaponCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    PlayerBuffsPayload _payload;

    [Inject]
    public IPlayerBuffs Gateway { private get; set; }

    void ICommand.Execute()
    {
        Gateway.SetBuffData(_payload.GetSequence(), _payload.GetBuffs());
    }

    public ICommand Inject(object dependency)
    {
        _payload = dependency as PlayerBuffsPayload;
        return this;
    }
}
