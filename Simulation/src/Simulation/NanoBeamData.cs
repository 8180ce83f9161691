/*
 * When Unity calls Start, hands the beam's two sound names and its respawn effect prefab to the
 * injected ImpactEffectSpawner.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class NanoBeamData : MonoBehaviour
    {
        [Inject]
        internal ImpactEffectSpawner manager { private get; set; }

        public string AudioCubeDestroyed = "Repairbeam_Cube_Destroyed";
        public string AudioCubeHealed = "Repairbeam_Cube_Healed";
        public GameObject RespawnEffectPrefab;

        /// <summary>
        /// manager must be injected before Start runs; the string defaults apply unless they are
        /// overridden in the inspector.
        /// </summary>
        void Start()
        {
            manager.Setup(AudioCubeDestroyed, AudioCubeHealed, RespawnEffectPrefab);
        }
    }
}
