// Stand-in for the Rewired input system: one binding in a controller map, an element of the
// controller (a key, for a keyboard) driving an action.
namespace Rewired
{
    public class ActionElementMap
    {
        public int id { get; internal set; }

        public int actionId { get; internal set; }

        public ControllerElementType elementType { get; internal set; }

        public int elementIdentifierId { get; internal set; }

        public string elementIdentifierName { get; internal set; }

        public Pole axisContribution { get; internal set; }

        public AxisRange axisRange { get; internal set; }

        public bool invert { get; internal set; }

        public ModifierKeyFlags modifierKeyFlags { get; internal set; }

        public UnityEngine.KeyCode keyCode { get; internal set; }
    }
}
