/*
 * Sets an animator bool so the teleport-ready animation follows the ready flag.
 */
using UnityEngine;

namespace Simulation
{
    sealed class TeleportReadyEffect : MonoBehaviour, IBoolSetter
    {
        [SerializeField] internal Animator animator;

        void IBoolSetter.SetFlag(bool readyToTeleport)
        {
            animator.SetBool(ResourceStrings.Lookup(-700157731), readyToTeleport);
        }
    }
}
