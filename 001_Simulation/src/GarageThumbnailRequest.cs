/// <summary>
/// Service request that takes ThumbnailDescriptor and answers with Texture2D.
/// </summary>
internal interface GarageThumbnailRequest : Svelto.ServiceLayer.IServiceRequest<ThumbnailDescriptor>, Svelto.ServiceLayer.IAnswerOnComplete<Texture2D>, Svelto.ServiceLayer.IServiceRequest
{
}
