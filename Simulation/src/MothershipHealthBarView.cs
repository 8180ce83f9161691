/*
 * The garage's robot health bar shown while damaged parts repair after a purchase. It registers
 * with the repair state once injected; the bar goes from the current health towards the maximum as
 * parts give their health back, and an instant repair fills it.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class MothershipHealthBarView : MonoBehaviour, IDependencyAware
{
    [Inject]
    internal SerialPieceBurnPurchaseState repairState { private get; set; }

    public UISlider healthBar;
    public UILabel healthLabel;

    private int _health;
    private int _maxHealth;

    void IDependencyAware.OnDependenciesInjected()
    {
        repairState.SetMothershipHealthBarView(this);
    }

    public void InitializeValues(int health, int maxHealth)
    {
        _maxHealth = maxHealth;
        SetHealth(health);
    }

    public void AddHealth(int health)
    {
        SetHealth(_health + health);
    }

    public void InstantRepair()
    {
        SetHealth(_maxHealth);
    }

    private void SetHealth(int health)
    {
        _health = Mathf.Min(health, _maxHealth);
        healthBar.value = _maxHealth > 0 ? (float)_health / _maxHealth : 1f;
        healthLabel.text = _health + "/" + _maxHealth;
    }
}
