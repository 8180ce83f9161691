sealed class WeaponSubCategoryObservable2 : Svelto.Observer.Observable<WeaponSubCategory>
{
}
