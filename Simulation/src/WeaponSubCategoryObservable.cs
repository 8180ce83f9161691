sealed class WeaponSubCategoryObservable : Svelto.Observer.Observable<WeaponSubCategory>
{
}
