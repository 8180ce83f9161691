/*
 * The battle camera: hands itself to the minimap engine on Start, which reads its transform to
 * turn the minimap with the view.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class SimulationCamera : MonoBehaviour
{
    [Inject]
    internal MinimapEngine minimapEngine { private get; set; }

    public void Start()
    {
        minimapEngine.SetSimulationCamera(this);
    }
}
