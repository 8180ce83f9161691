/*
 * Heals an ally's cubes: the healing the message carries is put on the cubes until the battle
 * server answers (HealAllyResponse, which cancels it and heals them), and the message goes to
 * the injected network sender as a HealAlly event; Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;
using NetworkEvents;

internal sealed class HealAllyCommand : IInjectableCommand<object>
{
  private TargetedSkillMessage _healing;

  [Inject]
  public NetworkSender EventBus
  {
    private get; set;
  }

  [Inject]
  public TimedEffectScheduler Targeting
  {
    private get; set;
  }

  public ICommand Inject(object options)
  {
    _healing = options as TargetedSkillMessage;

    return this;
  }

  public void Execute()
  {
    Targeting.ScheduleBuff(_healing, TargetType.Player);
    EventBus.SendEvent(NetworkEvent.HealAlly, _healing);
  }
}
