/*
 * Builds GameObjects from prefabs, registered by name or given, and hands every MonoBehaviour of
 * the new object, inactive ones included, to the context through OnMonobehaviourAdded. A name
 * that was not registered is loaded as a resource.
 */
using System.Collections.Generic;
using Svelto.Context.Legacy;
using Svelto.Factories;
using UnityEngine;

namespace Svelto.Context
{
    public class GameObjectFactory : IGameObjectFactory
    {
        public GameObjectFactory(IUnityContextHierarchyChangedListener contextListener)
        {
            _contextListener = contextListener;
        }

        public void RegisterPrefab(GameObject prefab, string knownAs, GameObject implementor = null)
        {
            _prefabs[knownAs] = prefab;
        }

        public GameObject Build(string knownAs)
        {
            GameObject prefab;

            if (_prefabs.TryGetValue(knownAs, out prefab) == false)
                prefab = Resources.Load(knownAs) as GameObject;

            return Build(prefab);
        }

        public GameObject Build(GameObject prefab)
        {
            var instance = Object.Instantiate(prefab) as GameObject;

            foreach (var behaviour in instance.GetComponentsInChildren<MonoBehaviour>(true))
                if (behaviour != null)
                    _contextListener.OnMonobehaviourAdded(behaviour);

            return instance;
        }

        readonly IUnityContextHierarchyChangedListener _contextListener;
        readonly Dictionary<string, GameObject>        _prefabs = new Dictionary<string, GameObject>();
    }
}
