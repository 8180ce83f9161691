/*
 * Defines callbacks that each receive the MonoBehaviour added to or removed from a context
 * hierarchy, so a registered class can follow which behaviours the hierarchy holds.
 */
using UnityEngine;

namespace Svelto.Context.Legacy
{
    /// <summary>
    /// if a class registers to the Context through this interface, it can receive a
    /// notification every time a new MonoBehaviour is added or removed
    /// from the Context hierarchy.
    /// </summary>

    public interface IUnityContextHierarchyChangedListener
    {
        void OnMonobehaviourAdded(MonoBehaviour obj);
        void OnMonobehaviourRemoved(MonoBehaviour obj);
    }
}
