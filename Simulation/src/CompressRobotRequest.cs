/// <summary>
/// Service request that takes AssetVersion and answers with byte[].
/// </summary>
internal interface CompressRobotRequest : Svelto.ServiceLayer.IServiceRequest<AssetVersion>, Svelto.ServiceLayer.IAnswerOnComplete<byte[]>, Svelto.ServiceLayer.IServiceRequest
{
}
