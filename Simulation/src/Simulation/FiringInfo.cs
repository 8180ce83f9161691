/*
 * Immutable once built: a weapon id, a direction and a target point, all set by the only
 * constructor.
 */
using UnityEngine;

namespace Simulation
{
    public struct FiringInfo
    {
        public readonly int weaponId;

        public readonly Vector3 direction;

        public readonly Vector3 targetPoint;

        public FiringInfo(int id, Vector3 dir, Vector3 target)
        {
            weaponId = id;
            direction = dir;
            targetPoint = target;
        }
    }
}
