/*
 * Schedules the effect described by the injected damage data against a player target, then sends
 * the same data as a fire-weapon-at-player network event; Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class FireWeaponCommand : IInjectableCommand<object>
{
    [Inject]
    public NetworkSender EventBus { private get; set; }

    [Inject]
    public TimedEffectScheduler Targeting { private get; set; }

    DamageData _damageData;

    public ICommand Inject(object data)
    {
        _damageData = data as DamageData;
        return this;
    }

    public void Execute()
    {
        Targeting.ScheduleEffect(_damageData, TargetType.Player);
        EventBus.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtPlayer, _damageData);
    }
}
