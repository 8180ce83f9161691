/// <summary>
/// Service request that takes ThumbnailDescriptor and answers with Texture2D.
/// </summary>
internal interface GarageThumbnailRequest : Svelto.ServiceLayer.IServiceRequest<ThumbnailDescriptor>, Svelto.ServiceLayer.IAnswerOnComplete<UnityEngine.Texture2D>, Svelto.ServiceLayer.IServiceRequest
{
}
