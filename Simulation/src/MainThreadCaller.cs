/*
 * Records the main thread's id and makes sure a persistent GameObject carrying MainThreadBehaviour
 * exists. Actions pushed through the singleton then land in that behaviour's static queue and run
 * on the main thread.
 */
using UnityEngine;
using System;
using System.Threading;

using Svelto.DataStructures;

/// <summary>
/// The purpose of this class is to allow to launch Main Thread only actions
/// from child threads that will be executed at the next update of the
/// MainThreadBehavior class.
/// </summary>
[AutoRegister]
public sealed class MainThreadCaller
{   
    static MainThreadCaller _instance;
    static int _mainThreadId;

    /// <summary>
    /// Created lazily on first access. The instance holds no state of its own, because PushAction
    /// only forwards to the static queue.
    /// </summary>
    public static MainThreadCaller Instance
    {
        get
        {
            if (_instance == null)
                _instance = new MainThreadCaller();

            return _instance;
        }
    }

    /// <summary>
    /// Compares against the id saved in Init, so it is only meaningful after Init has run.
    /// </summary>
    public static bool isCurrentThreadMain
    {
        get
        {
            return _mainThreadId.Equals(Thread.CurrentThread.ManagedThreadId);
        }
    }

    public void PushAction(Action a)
    {
        MainThreadBehaviour.queue.Enqueue(a);
    }

    /// <summary>
    /// Must run on the main thread, since the calling thread is recorded as the main one. Reuses an
    /// existing object named Main Thread Caller and keeps it across scene loads. It adds
    /// MainThreadBehaviour only if that component is absent, so repeated calls never create a
    /// second drainer.
    /// </summary>
    [AutoRegister]
    static void Init()
    {
        _mainThreadId = Thread.CurrentThread.ManagedThreadId;

        var mainThreadObject = GameObject.Find("Main Thread Caller");
        if (mainThreadObject == null)
        {
            mainThreadObject = new GameObject("Main Thread Caller");
        }

        GameObject.DontDestroyOnLoad(mainThreadObject);

        var schedulerBehavior = mainThreadObject.GetComponent<MainThreadBehaviour>();
        if (schedulerBehavior == null)
        {
            mainThreadObject.AddComponent<MainThreadBehaviour>();
        }
    }
}
