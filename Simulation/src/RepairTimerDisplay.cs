/*
 * The repair timer shown in the garage while damaged parts repair; the repair state switches it on
 * and off. It registers with the repair state once injected.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class RepairTimerDisplay : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal SerialPieceBurnPurchaseState repairState { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        repairState.SetRepairTimerDisplay(this);
    }
}
