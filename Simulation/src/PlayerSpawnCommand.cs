/*
 * Receives a targeted skill message through Inject. If the message has any targets, it cancels the
 * buff for player targets, then selects those targets using the message's level and target type.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class PlayerSpawnCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    TargetedSkillMessage _message;

    [Inject] internal TargetSelector Spawner { private get; set; }
    [Inject] internal TargetHierarchyMap PlayerRegistry { private get; set; }
    [Inject] public TimedEffectScheduler TargetRouter { private get; set; }

    /// <summary>
    /// Returns itself so Inject and Execute can be chained.
    /// </summary>
    public ICommand Inject(object message)
    {
        _message = message as TargetedSkillMessage;
        return this;
    }

    public void Execute()
    {
        if (_message.targets.Count > 0)
        {
            TargetRouter.CancelBuff(_message, TargetType.Player);
            Spawner.SelectTargets(_message.targets, _message.level, _message.targetType);
        }
    }
}
