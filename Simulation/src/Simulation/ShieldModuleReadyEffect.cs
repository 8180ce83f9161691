/*
 * Shows the module-ready effect: the flag sets the animator's MODULE_IN_RESERVE bool and switches
 * every direct child on or off together.
 */
using UnityEngine;

namespace Simulation
{
    sealed class ShieldModuleReadyEffect : MonoBehaviour, IBoolSetter
    {
        [SerializeField] private Animator animation;
        
        void IBoolSetter.SetFlag(bool value)
        {
            animation.SetBool("MODULE_IN_RESERVE", value);
            for (int i  = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(value);
            }
        }
    }
}
