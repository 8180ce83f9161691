/// <summary>
/// Service request that answers with Dictionary&lt;CubeTypeID, WeaponStats&gt;.
/// </summary>
internal interface ICubeDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<CubeTypeID, WeaponStats>>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
    void Execute();
}
