/*
 * Holds the prefabs assigned for destroyed cube effects. Once injection has filled
 * destructionManager, it passes itself to that controller through SetEffectPrefabs.
 */
using UnityEngine;
using Svelto.IoC;

public sealed class DeadCubeEffectData : MonoBehaviour, IDependencyAware
{
	public GameObject	debrisPrefabPlayer;
	public GameObject 	deadCubePrefabPlayer;

	public GameObject 	protoniumDestroy;
	public GameObject 	protoniumDestroy_N;
	public GameObject	protoniumDestroy_E;

    [Inject]
    internal CubeEffectsController destructionManager { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Set data for the destruction manager
        destructionManager.SetEffectPrefabs(this);
    }
}
