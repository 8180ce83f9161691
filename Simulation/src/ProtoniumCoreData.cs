/*
 * Hands this object's position to callers once the object is active. RegisterSpawnPosition answers
 * at once if the object is active in the hierarchy and otherwise queues the callback. OnEnable
 * runs every queued callback once and then clears the queue.
 */
using System;
using Svelto.ES.Legacy;
using UnityEngine;

public class ProtoniumCoreData : MonoBehaviour, IComponent
{
    private Action<Vector3> _onReady;

    public void RegisterSpawnPosition(Action<Vector3> onReady)
    {
        if (gameObject.activeInHierarchy)
            onReady(transform.position);
        else
            _onReady += onReady;
    }

    private void OnEnable()
    {
        if (_onReady != null)
        {
            _onReady(transform.position);
            _onReady = null;
        }
    }
}
