// Stand-in for the Rewired input system: the element found by polling a controller for input.
using UnityEngine;

namespace Rewired
{
    public struct ControllerPollingInfo
    {
        public bool success;

        public ControllerType controllerType;

        public int controllerId;

        public ControllerElementType elementType;

        public int elementIdentifierId;

        public string elementIdentifierName;

        public Pole axisPole;

        public KeyCode keyboardKey;
    }
}
