/*
 * Once injection finishes, passes the inspector value maxCeilingHeight to the injected
 * SwayController's SetRange.
 */
using UnityEngine;
using Svelto.IoC;

public class CeilingHeightData : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal SwayController ceilingHeightManager { private get; set; }

    public float maxCeilingHeight = 1000f;

    void IDependencyAware.OnDependenciesInjected ()
    {
        ceilingHeightManager.SetRange (maxCeilingHeight);
    }
}
