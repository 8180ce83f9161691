/*
 * Passes the configured X, Y and Z grid extents to the injected world grid once, in Start, and
 * only if injection supplied one.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
    public sealed class GridSizeData : MonoBehaviour
    {
        public const int BAY_SIZE = 49;

        public int GridSizeX = BAY_SIZE;
        public int GridSizeY = BAY_SIZE;
        public int GridSizeZ = BAY_SIZE;

        [Inject]
        internal IWorldGrid machineMap
        {
            private get;
            set;
        }

        private void Start()
        {
            if (machineMap != null)
            {
                // Each extent is narrowed to a byte, so values above 255 wrap; 300 would arrive as
                // 44.
                machineMap.SetActiveRegion(
                    (byte) GridSizeX,
                    (byte) GridSizeY,
                    (byte) GridSizeZ);
            }
        }
    }
}
