// Stand-in for the Rewired input system: the keyboard. Its elements are the keys (the element id
// is the key code); a binding with modifier keys needs them held too.
using UnityEngine;

namespace Rewired
{
    public class Keyboard : Controller
    {
        // the engine's values of keys the engine stand-in does not name
        private const KeyCode RightControl = (KeyCode)305;
        private const KeyCode RightAlt = (KeyCode)307;
        private const KeyCode LeftAlt = (KeyCode)308;
        private const KeyCode Mouse0 = (KeyCode)323;

        internal Keyboard() : base(0, ControllerType.Keyboard, "Keyboard", "KeyboardMap")
        {
            for (KeyCode key = KeyCode.None + 1; key < Mouse0; key++)
            {
                AddElement((int)key, key.ToString(), ControllerElementType.Button);
            }
        }

        public bool GetKey(KeyCode keyCode)
        {
            return Input.GetKey(keyCode);
        }

        internal override float ElementValue(ActionElementMap map)
        {
            KeyCode key = map.keyCode != KeyCode.None ? map.keyCode : (KeyCode)map.elementIdentifierId;
            if (!Input.GetKey(key))
            {
                return 0f;
            }
            if ((map.modifierKeyFlags & ModifierKeyFlags.Control) != 0 && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(RightControl))
            {
                return 0f;
            }
            if ((map.modifierKeyFlags & ModifierKeyFlags.Shift) != 0 && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
            {
                return 0f;
            }
            if ((map.modifierKeyFlags & ModifierKeyFlags.Alt) != 0 && !Input.GetKey(LeftAlt) && !Input.GetKey(RightAlt))
            {
                return 0f;
            }
            return 1f;
        }

        internal override ControllerPollingInfo PollFirstButton()
        {
            for (KeyCode key = KeyCode.None + 1; key < Mouse0; key++)
            {
                if (Input.GetKeyDown(key))
                {
                    return new ControllerPollingInfo { success = true, controllerType = ControllerType.Keyboard, controllerId = id, elementType = ControllerElementType.Button, elementIdentifierId = (int)key, elementIdentifierName = key.ToString(), keyboardKey = key };
                }
            }
            return default(ControllerPollingInfo);
        }
    }
}
