/*
 * A Unity component holding a PlasmaProjectileNode through Svelto's UnityNodeHolder, with nothing
 * added.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class PlasmaProjectileNodeHolder : Svelto.ES.UnityNodeHolder<PlasmaProjectileNode>
    {

    }
}
