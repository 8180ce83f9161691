/*
 * Backs a machine's input, owner and root interfaces with private fields on one MonoBehaviour, so
 * a single component serves all three. Every member is an explicit interface implementation, so
 * callers reach them only through those interface types.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineInputMonoBehaviour : MonoBehaviour, IMachineInputComponent, IMachineOwnerComponent, IMachineRootComponent
    {
        /// <summary>
        /// Plain pass-through: the getter and setter read and write machineControl with no checks.
        /// </summary>
        IMachineControl IMachineInputComponent.machineInput
        {
            get { return machineControl; }
            set { machineControl = value; }
        }

        float IMachineInputComponent.fire1
        {
            get { return fire1; }
            set { fire1 = value; }
        }

        float IMachineInputComponent.fire2
        {
            get { return fire2; }
            set { fire2 = value; }
        }

        Dispatcher<IMachineInputComponent, int> IMachineInputComponent.firePressed
        {
            get { return _firePressed; }
        }

        DispatcherOnChange<IMachineInputComponent, int> IMachineInputComponent.zoomPressed
        {
            get { return _zoomPressed; }
        }

        /// <summary>
        /// Returns the GameObject this component sits on, not a stored value.
        /// </summary>
        GameObject IMachineRootComponent.machineRoot
        {
            get { return gameObject; }
        }

        int IMachineOwnerComponent.machineId
        {
            get { return machineId; }
            set { machineId = value; }
        }

        bool IMachineOwnerComponent.isOwnedByMe
        {
            get { return isOwnedByMe; }
            set { isOwnedByMe = value; }
        }

        /// <summary>
        /// Both dispatchers are built here, with this component passed in; before Awake,
        /// firePressed and zoomPressed return null.
        /// </summary>
        void Awake()
        {
            _firePressed = new Dispatcher<IMachineInputComponent, int>(this);
            _zoomPressed = new DispatcherOnChange<IMachineInputComponent, int>(this);
        }

        private Dispatcher<IMachineInputComponent, int> _firePressed;
        private DispatcherOnChange<IMachineInputComponent, int> _zoomPressed;
        private IMachineControl machineControl;
        private float fire1;
        private float fire2;
        private int machineId;
        private bool isOwnedByMe;
    }
}
