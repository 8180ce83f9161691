/*
 * Sphere with a local center whose radius is stored squared, ready for squared-distance tests.
 */
using UnityEngine;

namespace Simulation
{
    public struct FusionShieldCollider
    {
        public Vector3 localCenter;

        public float radiusSq;

        public FusionShieldCollider(Vector3 center, float radius)
        {
            localCenter = center;
            radiusSq = radius * radius;
        }
    }
}
