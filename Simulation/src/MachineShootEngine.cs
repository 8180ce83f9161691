/*
 * Watches fire presses on one machine input whose node resolves to a player team, and raises a
 * ShootWeapon hint when a press comes from a weapon that also resolves to a player. Add subscribes
 * to the qualifying input and keeps it in _input; Remove unsubscribes only when the removed node
 * carries that same input.
 */
using Simulation;
using Svelto.ES;

internal sealed class MachineShootEngine : INodeEngine<INode>, IEngine, INodeEngine
{
    IMachineInputComponent _input;

    [Svelto.IoC.Inject] internal HintController HintService { private get; set; }

    [Svelto.IoC.Inject] internal TargetHierarchyMap TargetResolver { get; private set; }

    [Svelto.IoC.Inject] internal TargetRegistry WeaponAvailability { get; private set; }

    [Svelto.IoC.Inject] internal BoardService WeaponConfig { get; private set; }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(MachineInputNode) };
    }

    public void Add(INode e)
    {
        if (e == null)
        {
            return;
        }
        MachineInputNode node = e as MachineInputNode;
        // The node's ID is treated as a weapon id, mapped to a team through TargetResolver, and
        // checked with IsPlayer.
        if (node != null && WeaponNodeIsHuman(node))
        {
            _input = (e as MachineInputNode).machineInput;
            _input.firePressed.observers += FirePressed;
        }
    }

    public void Remove(INode e)
    {
        MachineInputNode node = e as MachineInputNode;
        // Reference equality ensures only the stored, subscribed input is detached.
        if (node != null && ReferenceEquals(node.machineInput, _input))
        {
            _input.firePressed.observers -= FirePressed;
            _input = null;
        }
    }

    void FirePressed(IMachineInputComponent input, int weaponId)
    {
        // The weapon id from the press is resolved to a team each time, so the hint follows the
        // current mapping.
        int teamId = TargetResolver.GetValue(TargetType.Player, weaponId);
        if (WeaponAvailability.IsPlayer(TargetType.Player, teamId))
        {
            HintService.HandleEvent(HintType.ShootWeapon);
        }
    }

    bool WeaponNodeIsHuman(MachineInputNode node)
    {
        int currentWeaponId = node.ID;
        int currentTeamId = TargetResolver.GetValue(TargetType.Player, currentWeaponId);
        if (WeaponAvailability.IsPlayer(TargetType.Player, currentTeamId))
        {
            return true;
        }
        return false;
    }
}
