/// <summary>
/// Service request that answers with Dictionary&lt;WeaponSubCategory, WeaponStatsData&gt;.
/// </summary>
internal interface WeaponStatsRequest2 : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<WeaponSubCategory, WeaponStatsData>>, Svelto.ServiceLayer.IServiceRequest
{
}
