/*
 * The overclock level-up burst: LevelUp restarts every particle system under it.
 */
using UnityEngine;

namespace Simulation
{
    internal sealed class LevelUpEffect : MonoBehaviour
    {
        public void LevelUp()
        {
            ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Play();
            }
        }
    }
}
