/*
 * Runs drawing callbacks during Unity's gizmo pass. Callbacks added with Enqueue run on every
 * pass, and those added with EnqueueInstant run once and are then dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Behaviour component to handle OnDrawGizmos() event.
/// </summary>
public class DrawGizmoBehaviour : MonoBehaviour
{
    List<Action> _queue;
    List<Action> _queueInstant;

    public void Enqueue(Action a)
    { _queue.Add(a); }

    public void EnqueueInstant(Action a)
    { _queueInstant.Add(a); }

    void Awake()
    {
        _queue = new List<Action>();
        _queueInstant = new List<Action>();
    }

    void OnDrawGizmos()
    {
        foreach (var a in _queue)
        {
            a();
        }

        foreach (var a in _queueInstant)
        {
            a();
        }

        // Only the one-shot list is emptied, so persistent callbacks keep running on every later
        // pass.
        _queueInstant.Clear();
    }
}
