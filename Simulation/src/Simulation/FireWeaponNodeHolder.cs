/*
 * Unity holder for a NextWeaponToFireNode, adding no members.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class FireWeaponNodeHolder : UnityNodeHolder<NextWeaponToFireNode>
    {
    }
}
