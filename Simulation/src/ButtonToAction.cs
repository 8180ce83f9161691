/*
 * Describes rebindable input actions for Rewired. ButtonActionMap groups ButtonReassignData
 * entries under a category. Each ButtonReassignData holds one action's binding target and can
 * rebind it either from a live polling result or from an element name. Both paths build an
 * ElementAssignmentConflictCheck, strip any conflicting assignments, then replace or create the
 * element map in the stored controller map. Split bindings (full false) target only one half of an
 * axis, chosen from the poll pole or from a "+" or "-" suffix on the element name.
 */
using System.Collections.Generic;
using Rewired;
using Svelto.DataStructures;
using UnityEngine;

public class ButtonActionMap
{
    public int catecoryId;
    public string categoryName;

    public Dictionary<int, ButtonReassignData> map = new Dictionary<int, ButtonReassignData>();
}

public class ButtonReassignData
{
    private int actionId;
    private string actionName;
    private Pole pole;
    private IEnumerable<ActionElementMap> elementIdentifiers;
    private ControllerMap controllerMap;
    private InputActionType actionType;
    /// <summary>
    /// False means the action is bound to a single axis half rather than the full axis.
    /// </summary>
    private bool full;

    public ButtonReassignData(int actionId, string actionName, Pole pole, IEnumerable<ActionElementMap> elementIdentifiers, ControllerMap controllerMap, InputActionType actionType, bool full)
    {
        this.actionId = actionId;
        this.actionName = actionName;
        this.pole = pole;
        this.elementIdentifiers = elementIdentifiers;
        this.controllerMap = controllerMap;
        this.actionType = actionType;
        this.full = full;
    }

    public string ActionName()
    {
        return StringTableBase<StringTable>.Instance.GetString(actionName);
    }

    public bool IsAxis()
    {
        return actionType == InputActionType.Axis;
    }

    public bool IsSplit()
    {
        return !full;
    }

    /// <summary>
    /// The name of the element bound to the entry (on its pole for a split one); empty when none is.
    /// </summary>
    public string ElementName()
    {
        if (elementIdentifiers != null)
        {
            foreach (ActionElementMap elementMap in elementIdentifiers)
            {
                if (full || elementMap.axisContribution == pole)
                {
                    return elementMap.elementIdentifierName;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Both ReplaceOrCreateElementMap overloads dereference controllerMap, so this should be
    /// checked before rebinding.
    /// </summary>
    public bool CanRebind()
    {
        return controllerMap != null;
    }

    /// <summary>
    /// Drops the action's bindings from the stored map: all of them for a full binding, only those
    /// on this entry's pole for a split one.
    /// </summary>
    public void RemoveElementMapsForAction()
    {
        foreach (ActionElementMap elementMap in controllerMap.GetElementMapsWithAction(actionId))
        {
            if (full || elementMap.axisContribution == pole)
            {
                controllerMap.DeleteElementMap(elementMap.id);
            }
        }
    }

    public void ReplaceOrCreateElementMap(InputRemapPollerRewired remap)
    {
        // Uses the element the poller detected together with its held modifier keys.
        ElementAssignmentConflictCheck assignmentInfo = GetSplitType(remap.GetAssignmentInfo(), remap.GetModifierKeyFlags());
        DoConflictChecking(assignmentInfo);
        controllerMap.ReplaceOrCreateElementMap(assignmentInfo.ToElementAssignment());
    }

    public void ReplaceOrCreateElementMap(string elementName, ControllerType type)
    {
        // Only player 0's mouse and joysticks are searched; any other controller type leaves the
        // list empty and nothing is rebound.
        FasterList<ControllerElementIdentifier> elementIdentifiers = new FasterList<ControllerElementIdentifier>();
        Player player = ReInput.players.GetPlayer(0);
        switch (type)
        {
            case ControllerType.Mouse:
                elementIdentifiers.AddRange(player.controllers.Mouse.ElementIdentifiers);
                break;
            case ControllerType.Joystick:
                for (int joyIndex = 0; joyIndex < player.controllers.Joysticks.Count; joyIndex++)
                {
                    elementIdentifiers.AddRange(player.controllers.Joysticks[joyIndex].ElementIdentifiers);
                }
                break;
        }

        ControllerElementIdentifier controllerElementIdentifier = null;
        AxisRange orderAxisRange = AxisRange.Full;
        for (int index = 0; index < elementIdentifiers.Count; index++)
        {
            // A full binding needs an exact name match.
            if (!IsSplit())
            {
                if (elementName == elementIdentifiers[index].name)
                {
                    controllerElementIdentifier = elementIdentifiers[index];
                    break;
                }
            }
            else
            {
                string positive = string.Empty;
                string negative = string.Empty;
                // In split mode an axis "X" matches "X+" as Positive and "X-" as Negative. A
                // button matches its plain name and always takes Positive, because the positive
                // check runs first.
                if (elementIdentifiers[index].elementType == ControllerElementType.Axis)
                {
                    positive = elementIdentifiers[index].name + "+";
                    negative = elementIdentifiers[index].name + "-";
                }
                else
                {
                    positive = elementIdentifiers[index].name;
                    negative = elementIdentifiers[index].name;
                }

                if (elementName == positive)
                {
                    controllerElementIdentifier = elementIdentifiers[index];
                    orderAxisRange = AxisRange.Positive;
                    break;
                }

                if (elementName == negative)
                {
                    controllerElementIdentifier = elementIdentifiers[index];
                    orderAxisRange = AxisRange.Negative;
                    break;
                }
            }
        }
        
        // An unmatched name leaves the bindings unchanged.
        if (controllerElementIdentifier != null)
        {
            // No key and no modifiers, since the element found here is a mouse or joystick
            // element.
            ElementAssignmentConflictCheck cc = new ElementAssignmentConflictCheck(
                default(ElementAssignmentType),
                controllerMap.controllerType, controllerMap.controllerId, controllerMap.id,
                controllerElementIdentifier.elementType, controllerElementIdentifier.id,
                orderAxisRange, KeyCode.None, ModifierKeyFlags.None,
                actionId, pole, false
            );
            DoConflictChecking(cc);
            controllerMap.ReplaceOrCreateElementMap(cc.ToElementAssignment());
        }
    }

    private void DoConflictChecking(ElementAssignmentConflictCheck cc)
    {
        // Existing assignments that clash with the new one are removed so the new mapping replaces
        // them.
        bool conflicted = ReInput.controllers.conflictChecking.DoesElementAssignmentConflict(cc, true, false);
        if (conflicted)
        {
            ReInput.controllers.conflictChecking.RemoveElementAssignmentConflicts(cc, true, false);
        }
    }

    private ElementAssignmentConflictCheck GetSplitType(ControllerPollingInfo pollingInfo, ModifierKeyFlags modifierKeyFlags)
    {
        // Controller type, id and element come from the poll, while the map id comes from the
        // stored controllerMap.
        ElementAssignmentConflictCheck cc = new ElementAssignmentConflictCheck(
            default(ElementAssignmentType),
            pollingInfo.controllerType, pollingInfo.controllerId,
            controllerMap.id,
            pollingInfo.elementType, pollingInfo.elementIdentifierId,
            GetAxisRange(pollingInfo), pollingInfo.keyboardKey, modifierKeyFlags,
            actionId, pole, false
        );
        return cc;
    }

    private AxisRange GetAxisRange(ControllerPollingInfo info)
    {
        // A failed poll defaults to Positive.
        if (!info.success)
        {
            return AxisRange.Positive;
        }

        var elementType = info.elementType;
        var axisPole = info.axisPole;
        AxisRange b = AxisRange.Positive;
        // Non-axis elements stay Positive. For an axis element, a full axis action takes Full;
        // otherwise the range follows the pole, so a stick pushed negative for a button action
        // gives Negative.
        if (elementType == ControllerElementType.Axis)
        {
            if (actionType == InputActionType.Axis)
            {
                if (full)
                {
                    b = AxisRange.Full;
                }
                else
                {
                    AxisRange a;
                    if (axisPole == Pole.Positive)
                    {
                        a = AxisRange.Positive;
                    }
                    else
                    {
                        a = AxisRange.Negative;
                    }

                    b = a;
                }
            }
            else
            {
                AxisRange a;
                if (axisPole == Pole.Positive)
                {
                    a = AxisRange.Positive;
                }
                else
                {
                    a = AxisRange.Negative;
                }

                b = a;
            }
        }

        return b;
    }
}
