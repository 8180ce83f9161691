/*
 * Holds the arrow prefab and warning limit set in the scene, and on Start passes both to the
 * injected presenter, which needs this Setup before use.
 */
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;
using Svelto.ES;
using Svelto.IoC;


namespace Simulation
{
    public class LockedOnEffectData : MonoBehaviour
    {
        public GameObject lockedOnArrows;
        public int MaximumLockWarnings;

        [Inject]
        internal LockedOnEffectPresenter lockedEffectPresenter { private get; set; }

        void Start()
        {
            lockedEffectPresenter.Setup(lockedOnArrows, MaximumLockWarnings);
        }
    }
}
