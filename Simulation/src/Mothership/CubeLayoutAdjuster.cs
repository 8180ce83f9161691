/*
 * Moves this object's transform between the origin and an offset derived from a garage slot's
 * cubes, reacting to garage, save and screen-close events. Starting a build resets the position
 * and sets a waiting flag. Selecting a slot clears the flag and, on the garage screen, requests
 * the slot snapshot and applies the offset once it arrives. Saves recompute the offset and apply
 * it unless build mode is showing, and closing a screen resets or reapplies the offset depending
 * on the mode. Listeners are added after injection and removed on framework destruction.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

namespace Mothership
{
    sealed internal class CubeLayoutAdjuster : MonoBehaviour, IDependencyAware, IWaitForFrameworkDestruction
    {
        /// <summary>
        /// True from the moment a slot operation starts until a slot is selected; while it is set,
        /// closing a screen back to the garage leaves the position at the origin.
        /// </summary>
        private bool _waitingForBuildToFinish;

        /// <summary>
        /// Last computed offset, cached so that screen changes can reapply it without another
        /// service request; it is zero until the first snapshot loads.
        /// </summary>
        private Vector3 _machineOffset = new Vector3(0f, 0f, 0f);

        [Inject]
        public GuiScreenManager guiInputController { get; private set; }

        [Inject]
        public GarageController garage { private get; set; }

        [Inject]
        public IServiceRequestFactory serviceFactory { private get; set; }

        [Inject]
        public RobotValidationController autoSave { private get; set; }

        [Inject]
        public IWorldGrid machineMap { private get; set; }

        void IDependencyAware.OnDependenciesInjected()
        {
            garage.AddSlotOperationStartingListener(new Action(OnStartBuildingRobot));
            garage.AddSlotSelectedListener(new Action<uint>(OnFinishedBuildingRobot));
            autoSave.AddRobotSavedListener(new Action<uint>(OnRobotSaved));
            guiInputController.AddCloseListener(new Action(OnScreenStateChange));
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            garage.RemoveSlotOperationStartingListener(new Action(OnStartBuildingRobot));
            garage.RemoveSlotSelectedListener(new Action<uint>(OnFinishedBuildingRobot));
            autoSave.RemoveRobotSavedListener(new Action<uint>(OnRobotSaved));
            guiInputController.RemoveCloseListener(new Action(OnScreenStateChange));
        }

        private void OnScreenStateChange()
        {
            if (guiInputController.IsBuildModeDefault())
            {
                ResetOffset();
            }

            if (guiInputController.IsGarageDefault() && ! _waitingForBuildToFinish)
            {
                ApplyOffset();
            }
        }

        private void OnRobotSaved(uint mid)
        {
            // The offset arrives asynchronously, so in build mode it is only cached here and is
            // applied later, when a screen closes back to the garage.
            if (guiInputController.IsBuildModeDefault())
            {
                CalculateMachineOffsetDontApply(mid);
            }
            else
            {
                CalculateMachineOffsetAndApply(mid);
            }
        }

        private void OnStartBuildingRobot()
        {
            _waitingForBuildToFinish = true;
            ResetOffset();
        }

        private void OnFinishedBuildingRobot(uint mid)
        {
            _waitingForBuildToFinish = false;

            if (guiInputController.IsGarageDefault())
            {
                CalculateMachineOffsetAndApply(mid);
            }
            else
            {
                ResetOffset();
            }
        }

        private void ApplyOffset()
        {
            gameObject.transform.position = _machineOffset;
        }

        private void ResetOffset()
        {
            gameObject.transform.position = Vector3.zero;
        }

        /// <summary>
        /// Shared failure handler for both slot requests; the cached offset and the position stay
        /// unchanged.
        /// </summary>
        private void OnLoadFailed(ServiceBehaviour answer)
        {
            ErrorWindow.ShowStandardErrorWindow(answer);
        }

        private void CalculateMachineOffsetDontApply(uint mid)
        {
            var request = serviceFactory
                .Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(mid, true))
                .SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(
                    (loadedMachine) =>
                    {
                        _machineOffset = machineMap.GetWorldPosition(loadedMachine.RobotData);
                        // Only x and z are scaled, so a world position of (10, 3, 5) gives an
                        // offset of (2, 3, 1).
                        _machineOffset.x = _machineOffset.x*0.2f;
                        _machineOffset.z = _machineOffset.z*0.2f;
                    },
                    OnLoadFailed));

            request.Execute();
        }

        private void CalculateMachineOffsetAndApply(uint mid)
        {
            var request = serviceFactory
                .Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(mid, true))
                .SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(
                    (loadedMachine) =>
                    {
                        _machineOffset = machineMap.GetWorldPosition(loadedMachine.RobotData);
                        _machineOffset.x = _machineOffset.x * 0.2f;
                        _machineOffset.z = _machineOffset.z * 0.2f;
                        // Applied inside the answer callback because the offset is only known once
                        // the snapshot has arrived.
                        ApplyOffset();
                    },
                    OnLoadFailed));

            request.Execute();
        }
    }
}
