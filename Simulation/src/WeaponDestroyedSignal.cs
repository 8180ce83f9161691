using Svelto.Observer;

/// <summary>
/// Tells the weapon switch and lock-on which weapon sub-category was destroyed, watching the
/// sub-category observable the firing engine dispatches on.
/// </summary>
internal sealed class WeaponDestroyedSignal : IntraNamespacesObserver<WeaponSubCategory>
{
    public WeaponDestroyedSignal(WeaponSubCategoryObservable observable) : base(observable) { }
}
