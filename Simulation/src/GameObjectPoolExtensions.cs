using UnityEngine;

/// <summary>
/// Factories for a GameObjectPool: each builds an object that goes back to the pool when it is
/// disabled. Callers switch an object on after taking it from the pool, so the flags ask for it to
/// be built switched off and to keep the prefab's name, the key it is pooled under.
/// </summary>
public static class GameObjectPoolExtensions
{
    /// <summary>
    /// The id audio players are pooled under.
    /// </summary>
    private const int AudioPoolId = 1;

    public static GameObject AddRecycleOnDisableForGameObject(this GameObjectPool pool, GameObject prefab, bool startInactive, bool keepPrefabName)
    {
        GameObject instance = Object.Instantiate(prefab);
        if (keepPrefabName)
        {
            instance.name = prefab.name;
        }

        if (startInactive)
        {
            instance.SetActive(false);
        }

        instance.AddComponent<AutoRecycleBehaviour>().SetPool(pool);
        return instance;
    }

    public static GameObject AddRecycleOnDisableForParticles(this GameObjectPool pool, GameObject prefab, bool startInactive, bool keepPrefabName)
    {
        return AddRecycleOnDisableForGameObject(pool, prefab, startInactive, keepPrefabName);
    }

    /// <summary>
    /// A switched-off object with an audio source, pooled under the audio id.
    /// </summary>
    public static GameObject AddRecycleOnDisableForAudio(this GameObjectPool pool)
    {
        GameObject player = new GameObject();
        player.AddComponent<AudioSource>();
        player.SetActive(false);
        player.AddComponent<AutoRecycleBehaviour>().SetPool(pool, AudioPoolId);
        return player;
    }
}
