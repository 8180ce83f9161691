/*
 * Turns a fire-shot message into a hit event for the player target it maps to. Inject keeps the
 * message. Execute maps the message's fire index to a target id and checks that id in the second
 * registry. It marks the target as an enemy when it is not in the player's group, then dispatches
 * a hit info built from the message fields.
 */
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

sealed class HitDispatchCommand : IInjectableCommand<object>
{
    [Inject]
    public TargetRegistry Hitscan { private get; set; }

    [Inject]
    public TargetRegistry2 Validator { private get; set; }

    [Inject]
    public TargetHierarchyMap TargetQuery { private get; set; }

    [Inject]
    public HitEventDispatcher HitDispatcher { private get; set; }

    public ICommand Inject(object dependency)
    {
        // Inject must be given a FireShotMessage before Execute runs, because a dependency of any
        // other type leaves the message null.
        _message = dependency as FireShotMessage;
        return this;
    }

    public void Execute()
    {
        // A fire index with no player mapping is ignored, so no hit is dispatched for it.
        if (!TargetQuery.Contains(TargetType.Player, _message.FireIndex))
            return;

        int targetId = TargetQuery.GetValue(TargetType.Player, _message.FireIndex);
        if (Validator.ContainsTarget(TargetType.Player, targetId))
        {
            bool isEnemy = !Hitscan.IsSameGroupAsPlayer(TargetType.Player, targetId);

            // Every hit built here has identity rotation, four false flags and no rigidbody.
            Simulation.HitInfo hitInfo = new Simulation.HitInfo(_message.TargetKind, _message.SubCategory, isEnemy,
                _message.HasHit, _message.IsCritical, _message.MissPosition, Quaternion.identity, _message.HitNormal,
                false, false, false, false, (Rigidbody)null);

            HitDispatcher.Dispatch(ref hitInfo);
        }
    }

    FireShotMessage _message;
}
