/// <summary>
/// Service request that takes string and answers with ColorEntry.
/// </summary>
internal interface RedeemCodeRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<ColorEntry>, Svelto.ServiceLayer.IServiceRequest
{
}
