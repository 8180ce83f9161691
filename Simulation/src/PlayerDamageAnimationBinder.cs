/*
 * Connects health events to the damage animation view. Once dependencies are injected, two health
 * callbacks are registered, and both forward health to the view only when the target id is the
 * player's. Unregister removes both callbacks. SetView must be called before any player health
 * event arrives, since both callbacks use the view.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.Context;
using Svelto.DataStructures;
using Simulation;

internal sealed class PlayerDamageAnimationBinder : IDependencyAware
{
    PlayerDamageAnimationView view;
    [Svelto.IoC.Inject] internal TargetRegistry playerService { private get { return targetRegistry; } set { targetRegistry = value; } }
    TargetRegistry targetRegistry;
    [Svelto.IoC.Inject] internal HealthService healthService { private get { return health; } set { health = value; } }
    HealthService health;

    void IDependencyAware.OnDependenciesInjected()
    {
        // Registration happens only after injection, because healthService is null until then.
        healthService.AddHealthAddedListener(OnPlayerHealthAdded);
        healthService.RegisterToHealthComponentForChanges(OnPlayerHealthChanged);
    }

    public void SetView(PlayerDamageAnimationView value) { view = value; }

    void OnPlayerHealthChanged(int shooterId, int targetId, int health, TargetType targetType)
    {
        if (playerService.IsPlayer(TargetType.Player, targetId))
        {
            // Only the new health value reaches the view; the shooter and target type are not
            // passed on.
            view.UpdateBar(health);
        }
    }

    void OnPlayerHealthAdded(int playerId, int health)
    {
        if (playerService.IsPlayer(TargetType.Player, playerId))
        {
            // The same value is used for both arguments, so a player added with 100 health gives
            // InitHealth(100, 100).
            view.InitHealth(health, health);
        }
    }

    public void Unregister()
    {
        healthService.RemoveHealthAddedListener(OnPlayerHealthAdded);
        healthService.UnregisterToHealthComponentForChanges(OnPlayerHealthChanged);
    }
}
