// Stand-in for the Rewired input system: what to bind in a controller map: an element, the
// action and how the element drives it.
namespace Rewired
{
    public struct ElementAssignment
    {
        public ElementAssignmentType type;

        public ControllerElementType elementType;

        public int elementIdentifierId;

        public AxisRange axisRange;

        public UnityEngine.KeyCode keyboardKey;

        public ModifierKeyFlags modifierKeyFlags;

        public int actionId;

        public Pole axisContribution;

        public bool invert;
    }
}
