// Stand-in for the Rewired input system: a binding about to be made, to check for bindings of the
// same element that it would clash with.
using UnityEngine;

namespace Rewired
{
    public struct ElementAssignmentConflictCheck
    {
        public ElementAssignmentType elementAssignmentType;

        public ControllerType controllerType;

        public int controllerId;

        public int controllerMapId;

        public ControllerElementType elementType;

        public int elementIdentifierId;

        public AxisRange axisRange;

        public KeyCode keyboardKey;

        public ModifierKeyFlags modifierKeyFlags;

        public int actionId;

        public Pole axisContribution;

        public bool invert;

        public ElementAssignmentConflictCheck(ElementAssignmentType elementAssignmentType, ControllerType controllerType, int controllerId, int controllerMapId, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert)
        {
            this.elementAssignmentType = elementAssignmentType;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.controllerMapId = controllerMapId;
            this.elementType = elementType;
            this.elementIdentifierId = elementIdentifierId;
            this.axisRange = axisRange;
            this.keyboardKey = keyboardKey;
            this.modifierKeyFlags = modifierKeyFlags;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.invert = invert;
        }

        public ElementAssignment ToElementAssignment()
        {
            return new ElementAssignment
            {
                type = elementAssignmentType,
                elementType = elementType,
                elementIdentifierId = elementIdentifierId,
                axisRange = axisRange,
                keyboardKey = keyboardKey,
                modifierKeyFlags = modifierKeyFlags,
                actionId = actionId,
                axisContribution = axisContribution,
                invert = invert
            };
        }
    }
}
