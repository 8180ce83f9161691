/*
 * Supplies the garage camera's starting placement: once Svelto has injected the GarageController,
 * the inspector-editable position and target are pushed to it, position first.
 */
using UnityEngine;


public sealed class GarageData : MonoBehaviour, IDependencyAware
{
    /// <summary>
    /// Default camera position
    /// </summary>
    public Vector3 garageCameraPosition = new Vector3(-0.75f, 4.0f, 7.0f);

    /// <summary>
    /// Default camera target
    /// </summary>
    public Vector3 garageCameraTarget = new Vector3(3.0f, 0.2f, 3.0f);

    [Svelto.IoC.Inject]
    internal GarageController garage
    {
        private get
        {
            return _garage;
        }
        set
        {
            _garage = value;
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Both values are read only at injection time, so inspector edits made afterwards don't
        // reach the controller.
        this.garage.SetCameraPosition(garageCameraPosition);
        this.garage.SetCameraTarget(garageCameraTarget);
    }
    GarageController _garage;
}
