/*
 * Builds a MonoBehaviour through the given function and hands it to the context through
 * OnMonobehaviourAdded.
 */
using System;
using Svelto.Context.Legacy;
using Svelto.Factories;
using UnityEngine;

namespace Svelto.Context
{
    public class MonoBehaviourFactory : IMonoBehaviourFactory
    {
        public MonoBehaviourFactory(IUnityContextHierarchyChangedListener contextListener)
        {
            _contextListener = contextListener;
        }

        public M Build<M>(Func<M> implementation) where M : MonoBehaviour
        {
            M behaviour = implementation();

            _contextListener.OnMonobehaviourAdded(behaviour);

            return behaviour;
        }

        readonly IUnityContextHierarchyChangedListener _contextListener;
    }
}
