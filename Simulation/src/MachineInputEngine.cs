using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// Each late tick copies every machine's fire buttons from its control (player input or AI) onto its
/// input component, and tells the weapons each tick the fire button is held (the machine's fire-pressed
/// dispatcher and the shared fire-pressed observable, which the tesla's contact and the auto-aim also
/// signal each tick; the weapons' cooldown lets a shot through once its timer has run down) and when the
/// zoom button changes. Late, after the frame's ticks: a shot fired here is first moved by the projectile
/// engines in the next frame, from its muzzle on, as their prediction (one frame back to one ahead) takes it.
/// </summary>
internal sealed class MachineInputEngine : INodeEngine<INode>, ILateTickable
{
    readonly FirePressedObservable _firePressedObservable;
    readonly Dictionary<int, MachineInputNode> _nodes = new Dictionary<int, MachineInputNode>();

    public MachineInputEngine(FirePressedObservable firePressedObservable)
    {
        _firePressedObservable = firePressedObservable;
    }

    public Type[] AcceptedNodes() { return new Type[] { typeof(MachineInputNode) }; }

    public void Add(INode node)
    {
        MachineInputNode inputNode = node as MachineInputNode;
        if (inputNode == null) return;
        // the machine is built under its id, and its control (player input or AI) sits on its body
        inputNode.machineOwner.machineId = inputNode.ID;
        if (inputNode.machineInput.machineInput == null)
            inputNode.machineInput.machineInput = inputNode.machineRootObj.machineRoot.GetComponentInChildren<IMachineControl>();
        _nodes[inputNode.ID] = inputNode;
    }

    public void Remove(INode node)
    {
        MachineInputNode inputNode = node as MachineInputNode;
        if (inputNode != null) _nodes.Remove(inputNode.ID);
    }

    public void LateTick(float deltaSec)
    {
        foreach (MachineInputNode node in _nodes.Values)
        {
            IMachineInputComponent input = node.machineInput;
            IMachineControl control = input.machineInput;
            if (control == null) continue;

            int machineId = node.machineOwner.machineId;
            bool wasZooming = input.fire2 > 0f;
            input.fire1 = control.fire1;
            input.fire2 = control.fire2;

            if (input.fire1 > 0f)
            {
                input.firePressed.Dispatch(ref machineId);
                _firePressedObservable.Dispatch(ref machineId);
            }
            if (wasZooming != input.fire2 > 0f)
            {
                input.zoomPressed.Dispatch(ref machineId);
            }
        }
    }
}
