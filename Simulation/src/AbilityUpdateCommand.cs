/*
 * Command that takes a ValueSerializer through Inject and, on Execute, raises the ability-updated
 * event with its Value only when the target registry reports that Value as the player.
 */
using Svelto.Command;

internal sealed class AbilityUpdateCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    internal ValueSerializer abilityData;
    [Svelto.IoC.Inject] internal TargetRegistry playerService { private get { return targetRegistry; } set { targetRegistry = value; } }
    TargetRegistry targetRegistry;
    [Svelto.IoC.Inject] internal EventBus abilityService { private get { return eventBus; } set { eventBus = value; } }
    EventBus eventBus;

    public ICommand Inject(object dependency)
    {
        // Inject must receive a ValueSerializer before Execute runs, because the as-cast leaves
        // abilityData null for any other type and Execute reads its Value.
        abilityData = dependency as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        if (playerService.IsPlayer(TargetType.Player, abilityData.Value))
        {
            abilityService.RaiseAbilityUpdated(abilityData.Value);
        }
    }
}
