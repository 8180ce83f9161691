/// <summary>
/// Service request that takes ImageSaveData.
/// </summary>
internal interface IDataRequest : Svelto.ServiceLayer.IServiceRequest<ImageSaveData>, Svelto.ServiceLayer.IServiceRequest
{
}
