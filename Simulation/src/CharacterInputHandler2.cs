/*
 * Subscribes to every input listener component and turns two input channels into ability slot
 * changes for the player. Channel 21 steps forward: the value of the current slot plus one is
 * written, but only below MaxSlots. Channel 22 steps back: the value of the slot two below plus
 * one is written, or 0 when that index is negative. A single keyHeld latch makes each press act
 * once until both channels read zero again.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class CharacterInputHandler2 : IEngine
{
    /// <summary>
    /// Upper bound on the current slot index for a forward step; it is static and mutable, so it is
    /// shared by all instances.
    /// </summary>
    public static int MaxSlots = 14;

    /// <summary>
    /// One latch for every subscribed listener, not one per component.
    /// </summary>
    private bool keyHeld;

    [Inject] private AbilityService Abilities { get; set; }
    [Inject] private TargetRegistry Targets { get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IInputListener) };
    }

    public void Add(IComponent component)
    {
        if (component is IInputListener)
        {
            (component as IInputListener).AddCharacterListener(OnInput);
        }
    }

    public void Remove(IComponent component)
    {
        if (component is IInputListener)
        {
            (component as IInputListener).RemoveCharacterListener(OnInput);
        }
    }

    private void OnInput(InputCharacterData input)
    {
        // Assumes input.data holds at least 23 entries.
        float nextInput = input.data[21];
        float previousInput = input.data[22];

        // Forward is checked first, so when both channels are positive only the forward step
        // applies.
        if (nextInput > 0f)
        {
            if (!keyHeld)
            {
                int slot = Abilities.GetSlotIndex(Targets.GetPlayerId());

                if (slot < MaxSlots)
                {
                    float slotValue = Abilities.GetSlotValue(slot) + 1f;
                    Abilities.SetSlotValue(Targets.GetPlayerId(), slotValue, true);
                }

                keyHeld = true;
            }
        }
        else if (previousInput > 0f)
        {
            if (!keyHeld)
            {
                int currentSlot = Abilities.GetSlotIndex(Targets.GetPlayerId());
                // Example: with the current slot at 5, the value of slot 3 plus one is written.
                // With the current slot at 1 the index is -1, so 0 is written instead.
                int previousSlot = currentSlot - 2;
                float slotValue = 0f;

                if (previousSlot >= 0)
                {
                    slotValue = Abilities.GetSlotValue(previousSlot) + 1f;
                }

                Abilities.SetSlotValue(Targets.GetPlayerId(), slotValue, true);
                keyHeld = true;
            }
        }
        else
        {
            // The latch is released only when both channels are at or below zero.
            keyHeld = false;
        }
    }
}
