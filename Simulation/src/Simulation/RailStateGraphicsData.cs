/*
 * The targeting laser's set-up, kept on a prefab: the laser prefabs for the player, allies and
 * enemies, and the length the laser's texture is scrolled over.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class RailStateGraphicsData : MonoBehaviour, IRailStateGraphicsData
    {
        public GameObject laserPrefab;
        public GameObject laserPrefabAlly;
        public GameObject laserPrefabEnemy;
        public float laserLength;

        public GameObject targetingLaserPrefab { get { return laserPrefab; } }
        public GameObject targetingLaserPrefabAlly { get { return laserPrefabAlly; } }
        public GameObject targetingLaserPrefabEnemy { get { return laserPrefabEnemy; } }
        public float lasersLength { get { return laserLength; } }
    }
}
