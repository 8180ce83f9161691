// Stand-in for the Rewired input system: the mouse. Elements 0 to 2 are its axes (the engine's
// "Mouse X", "Mouse Y" and "Mouse ScrollWheel" axes), elements 3 to 9 its buttons 0 to 6.
using UnityEngine;

namespace Rewired
{
    public class Mouse : Controller
    {
        private const int FirstButton = 3;

        private static readonly string[] _axes = { "Mouse X", "Mouse Y", "Mouse ScrollWheel" };

        internal Mouse() : base(0, ControllerType.Mouse, "Mouse", "MouseMap")
        {
            AddElement(0, "Mouse Horizontal", ControllerElementType.Axis);
            AddElement(1, "Mouse Vertical", ControllerElementType.Axis);
            AddElement(2, "Mouse Wheel", ControllerElementType.Axis);
            AddElement(FirstButton, "Left Mouse Button", ControllerElementType.Button);
            AddElement(FirstButton + 1, "Right Mouse Button", ControllerElementType.Button);
            for (int button = 2; button < 7; button++)
            {
                AddElement(FirstButton + button, "Mouse Button " + (button + 1), ControllerElementType.Button);
            }
        }

        internal override float ElementValue(ActionElementMap map)
        {
            int element = map.elementIdentifierId;
            if (element < FirstButton)
            {
                return Input.GetAxis(_axes[element]);
            }
            return Input.GetMouseButton(element - FirstButton) ? 1f : 0f;
        }

        internal override ControllerPollingInfo PollFirstButton()
        {
            for (int button = 0; button < 7; button++)
            {
                if (Input.GetMouseButtonDown(button))
                {
                    return new ControllerPollingInfo { success = true, controllerType = ControllerType.Mouse, controllerId = id, elementType = ControllerElementType.Button, elementIdentifierId = FirstButton + button, elementIdentifierName = ElementName(FirstButton + button) };
                }
            }
            return default(ControllerPollingInfo);
        }
    }
}
