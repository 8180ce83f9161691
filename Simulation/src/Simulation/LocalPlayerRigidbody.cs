/*
 * Exposes a Rigidbody field on a MonoBehaviour as an IComponent.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public sealed class LocalPlayerRigidbody : MonoBehaviour, IComponent
    {
        public Rigidbody rb;
    }
}
