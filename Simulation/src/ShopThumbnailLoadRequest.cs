/// <summary>
/// Service request that takes string and answers with Texture2D.
/// </summary>
internal interface ShopThumbnailLoadRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<UnityEngine.Texture2D>, Svelto.ServiceLayer.IServiceRequest
{
}
