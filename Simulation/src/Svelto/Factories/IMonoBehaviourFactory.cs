/*
 * Builds a MonoBehaviour of type M by means of a caller-supplied function that produces it.
 */
using System;
using UnityEngine;

namespace Svelto.Factories
{
    public interface IMonoBehaviourFactory
    {
        M Build<M>(Func<M> implementation) where M:MonoBehaviour;
    }
}
