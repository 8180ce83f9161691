/*
 * Empty MonoBehaviour, declaring no fields or methods of its own.
 */
using Logic;
using UnityEngine;

namespace Simulation
{
    public class MachineCenter : MonoBehaviour
    {
    }
}
