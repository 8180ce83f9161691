/*
 * Runs enumerator tasks as Unity coroutines on a host behaviour that is created on demand and held
 * only through a weak reference. StartCoroutine recreates the host when the reference is missing,
 * dead or its target compares to null, then re-enables it. StopAllCoroutines stops every coroutine
 * on a live host and sets the stopped flag, which the next start clears together with paused.
 */
using System.Collections;
using Svelto.DataStructures;
using Svelto.Tasks;
using UnityEngine;

sealed class CoroutineRunner : IRunner
{
    public bool paused { get; set; }

    public CoroutineRunner()
    {
    }

    void Stopped(bool stopped)
    {
        _stopped = stopped;
    }

    public bool stopped { get { return _stopped; } }

    public void StopAllCoroutines()
    {
        if (coroutineStarter != null && coroutineStarter.IsAlive && coroutineStarter.Target != null)
            coroutineStarter.Target.StopAllCoroutines();

        Stopped(true);
    }

    public void StartCoroutine(IEnumerator task)
    {
        // While the runner behaviour reports quitting, the task is dropped, so no host object is
        // created during shutdown.
        if (RunnerBehaviour.isQuitting)
            return;

        Stopped(false);
        paused  = false;

        if (coroutineStarter == null || coroutineStarter.IsAlive == false ||
            coroutineStarter.Target == null)
        {
            SetupRunnerBehaviour();
        }

        RunnerBehaviour runner = coroutineStarter.Target;
        // A reused host may have been deactivated or disabled, and Unity will not start coroutines
        // on an inactive game object.
        runner.gameObject.SetActive(true);
        runner.enabled = true;

        runner.StartCoroutine(task);
    }

    void SetupRunnerBehaviour()
    {
        GameObject go = new GameObject("SveltoTaskRunner");
        coroutineStarter = new WeakReference<RunnerBehaviour>(go.AddComponent<RunnerBehaviour>());
    }

    WeakReference<RunnerBehaviour> coroutineStarter;
    bool                           _stopped;
}
