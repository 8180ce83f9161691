/*
 * Once dependencies are injected, registers every assigned loading-screen prefab with the injected
 * object factory under the prefab's own name, passing this object as the third argument.
 */
using UnityEngine;
using Svelto.Factories;
using Svelto.IoC;

public sealed class LoadingScreenSelector : MonoBehaviour, IDependencyAware
{
    public GameObject[] loadingScreens;
    [Inject]
    internal IGameObjectFactory factory { private get; set; }
    void IDependencyAware.OnDependenciesInjected()
    {
        foreach (GameObject go in loadingScreens)
        {
            factory.RegisterPrefab(go, go.name, gameObject);
        }
    }
}
