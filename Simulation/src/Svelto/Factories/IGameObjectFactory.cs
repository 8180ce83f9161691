/*
 * Builds GameObjects either from a prefab registered under a string name, with an optional
 * implementor, or directly from a given prefab.
 */
using UnityEngine;

namespace Svelto.Factories
{
    public interface IGameObjectFactory
    {
        void RegisterPrefab(GameObject prefab, string knownAs, GameObject implementor = null);
        GameObject Build(string knownAs);
        GameObject Build(GameObject prefab);
    }
}
