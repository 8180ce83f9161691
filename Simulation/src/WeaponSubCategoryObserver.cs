using Svelto.Observer;

internal sealed class WeaponSubCategoryObserver : IntraNamespacesObserver<WeaponSubCategory>
{
    public WeaponSubCategoryObserver(WeaponSubCategoryObservable2 observable) : base(observable) { }
}
