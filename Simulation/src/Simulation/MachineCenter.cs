/*
 * Empty MonoBehaviour, declaring no fields or methods of its own.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineCenter : MonoBehaviour
    {
    }
}
