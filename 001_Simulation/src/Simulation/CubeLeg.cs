using UnityEngine;

namespace Simulation
{
    public sealed class CubeLeg : MonoBehaviour
    {
    }
}
