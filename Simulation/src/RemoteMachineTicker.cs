/*
 * Runs a remote machine's updater with the frame loop: Update ticks it, FixedUpdate ticks its
 * physics, and enabling the machine tells it to start again.
 */
using UnityEngine;

internal sealed class RemoteMachineTicker : MonoBehaviour
{
    public IMachineUpdater updater;

    void OnEnable()
    {
        if (updater != null)
        {
            updater.OnEnable();
        }
    }

    void Update()
    {
        if (updater != null)
        {
            updater.Tick(Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (updater != null)
        {
            updater.FixedTick(Time.fixedDeltaTime);
        }
    }
}
