/*
 * Holds the level-up effect prefab and audio event name set in the scene. On Start it hands itself
 * to the injected OverclockerGraphicalEffects, which preallocates pooled copies of the prefab and
 * uses both fields on every level-up.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class OverclockLevelUpEffectData : UnityEngine.MonoBehaviour
    {
        public GameObject overclockEffectPrefab;
        public string audioEffectName;

        private OverclockerGraphicalEffects _overclockerGraphicsEffects;

        [Inject]
        internal OverclockerGraphicalEffects overclockerGraphicsEffects
        {
            private get
            {
                return this._overclockerGraphicsEffects;
            }
            set
            {
                this._overclockerGraphicsEffects = value;
            }
        }

        private void Start()
        {
            if (overclockerGraphicsEffects != null)
            {
                overclockerGraphicsEffects.RegisterLevelUpEffectData(this);
            }
        }
    }
}
