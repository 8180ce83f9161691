/*
 * Holds tunable ski friction per unit of mass and target speeds, serialised so they can be set in
 * the inspector.
 */
using System;
using UnityEngine;

namespace Simulation
{
    [Serializable]
    public sealed class SkiForces
    {
		public Speed stopped;
		public Speed intended;
        public Speed full;

        public float forwardFrictionPerMass = 0.1f;
        public float sidewaysFrictionPerMass = 1f;

        public float intendedSpeed = 8f;
        public float fullSpeed = 10f;
    }
}
