/*
 * Relays garage slot updates into two events, onRewardable or onNotRewardable, chosen by
 * slot.canBeRewarded. Confirm clears the rewardable flag on GarageController and then raises
 * onConfirm. The slot listener is attached only when dependencies are injected, so no event fires
 * before injection.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.IoC;

internal sealed class GarageSlotRewardHandler : IDependencyAware
{
    /// <summary>
    /// Each event starts as a no-op delegate, so raising it needs no null check. The synchronized
    /// add/remove methods lock on the instance.
    /// </summary>
    private Action onConfirm = () => { };
    private Action onNotRewardable = () => { };
    private Action onRewardable = () => { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddOnConfirm(Action action)
    {
        onConfirm += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveOnConfirm(Action action)
    {
        onConfirm -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddOnNotRewardable(Action action)
    {
        onNotRewardable += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveOnNotRewardable(Action action)
    {
        onNotRewardable -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddOnRewardable(Action action)
    {
        onRewardable += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveOnRewardable(Action action)
    {
        onRewardable -= action;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        GarageSlots.AddSlotUpdatedListener(OnSlotUpdated);
    }

    [Inject] internal GarageController GarageSlots { private get; set; }

    private void OnSlotUpdated(GarageSlotDependency slot)
    {
        if (!slot.canBeRewarded)
        {
            onNotRewardable();
        }
        else
        {
            onRewardable();
        }
    }

    public void Confirm()
    {
        // The flag is cleared before onConfirm runs, so confirm handlers see the slot as no longer
        // rewardable.
        GarageSlots.SetCanBeRewarded(false);
        onConfirm();
    }
}
