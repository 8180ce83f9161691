using UnityEngine;

/// <summary>
/// Pool of GameObjects built from prefabs, keyed by the prefab's name or by an id. An instance
/// keeps its prefab's name, so the id-less Recycle sends it back under the key Use took it from.
/// </summary>
public class GameObjectPool : ObjectPool<GameObject>
{
    public static GameObject CreateGameObjectFromPrefab(GameObject prefab)
    {
        GameObject instance = Object.Instantiate(prefab);
        instance.name = prefab.name;
        return instance;
    }

    public void Recycle(GameObject item)
    {
        Recycle(item, item.name);
    }
}
