/*
 * Holds a vehicle's wheel settings list and prepares each entry in Awake. It records the owning
 * transform and the entry's list position as its priority. It lets every IWheelColliderInfo
 * component on the same GameObject set itself up with that entry, then stores all those components
 * in the entry. The data class keeps inspector-set wheel dimensions beside runtime fields excluded
 * from serialization.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Simulation
{
    public class WheelColliderCreator : MonoBehaviour, IWheelColliderComponent, Svelto.ES.Legacy.IComponent
    {
        [Tooltip("In order of importance")]
        public WheelColliderData[] wheelObj;

        /// <summary>
        /// Returns the wheelObj array itself, so changes through it alter this component's entries.
        /// </summary>
        public WheelColliderData[] wheelData { get { return wheelObj;} }

        void Awake()
        {
            foreach (var wheel in wheelObj)
            {
                wheel.cubeRoot = transform;
            }

            // populate all wheel collider wheelColliderInfo from all components
            IWheelColliderInfo[] allWheelColliderInfoComponents = GetComponents<IWheelColliderInfo>();
            for (int i = 0; i < wheelObj.Length; i++)
            {
                WheelColliderData wheelData = wheelObj[i];
                // Index becomes the priority, so the first, most important entry gets 0.
                wheelData.priority = i;
                
                foreach (var IWheelInfo in allWheelColliderInfoComponents)
                {
                    IWheelInfo.SetWheelColliderInfo(wheelData);
                }

                wheelData.wheelColliderInfo.AddRange(allWheelColliderInfoComponents);
            }
        }
    }

    [Serializable]
    public class WheelColliderData
    {
        public Transform wheelObj;
        public float mass;
        public float radius;
        public float wheelDampingRate; //damp = torque * time / w
        public float suspensionDistance;
        public Vector3 centerOffset;

        [NonSerialized]
        public Transform cubeRoot;

        [NonSerialized]
        public int priority;

        [NonSerialized]
        public WheelCollider wheelCollider;

        [NonSerialized]
        public List<IWheelColliderInfo> wheelColliderInfo = new List<IWheelColliderInfo>();
    }
}
