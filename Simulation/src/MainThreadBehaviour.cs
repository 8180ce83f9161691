/*
 * Runs actions queued from any thread on Unity's main thread by draining one static thread-safe
 * queue from its lifecycle callbacks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Svelto.DataStructures;

public class MainThreadBehaviour : MonoBehaviour
{
    static readonly ThreadSafeQueue<Action> _queue = new ThreadSafeQueue<Action>();

    /// <summary>
    /// Takes the whole pending batch at once and runs it in enqueue order. Actions enqueued while
    /// the batch runs wait for the next drain.
    /// </summary>
    void DequeueAllActions()
    {
        if (queue.Count > 0)
        {
            List<Action> toRun = queue.DequeueAll();

            for (int i = 0; i < toRun.Count; i++)
            {
                var action = toRun[i];
                action();
            }
        }
    }

    /// <summary>
    /// Draining on enable, disable and destroy as well as on every Update means pending actions
    /// still run across those transitions.
    /// </summary>
    void OnEnable()
    {
        DequeueAllActions();
    }

    void Update()
    {
        DequeueAllActions();
    }

    void OnDisable()
    {
        DequeueAllActions();
    }

    void OnDestroy()
    {
        DequeueAllActions();
    }

    public static ThreadSafeQueue<Action> queue
    {
        get
        {
            return _queue;
        }
    }
}
