/*
 * Keeps exactly one of two beam objects active, the friendly one when the flag is true and the
 * enemy one otherwise.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class BaseBeamTeamSwitcher : MonoBehaviour
    {
        public GameObject friendlyBeam, enemyBeam;

        public void SwitchBeam(bool friendly)
        {
            friendlyBeam.SetActive(friendly);
            enemyBeam.SetActive(!friendly);
        }
    }
}
