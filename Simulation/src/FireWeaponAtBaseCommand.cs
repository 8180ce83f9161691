/*
 * Command that takes damage data, schedules its effect locally against the team base target type,
 * and then sends the same data to the network as a fire-at-base event.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class FireWeaponAtBaseCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private DamageData damageData;
    private NetworkSender _networkServiceProxy;
    private TimedEffectScheduler _targetingService;

    [Inject]
    public NetworkSender NetworkDispatcher
    {
        private get
        {
            return this._networkServiceProxy;
        }
        set
        {
            this._networkServiceProxy = value;
        }
    }

    [Inject]
    public TimedEffectScheduler TargetingService
    {
        private get
        {
            return this._targetingService;
        }
        set
        {
            this._targetingService = value;
        }
    }

    public ICommand Inject(object something)
    {
        // The as cast yields null for any argument that is not DamageData, and that null is then
        // passed to both calls in Execute.
        this.damageData = something as DamageData;
        return this;
    }

    public void Execute()
    {
        this.TargetingService.ScheduleEffect(this.damageData, TargetType.TeamBase);
        this.NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtBase, this.damageData);
    }
}
