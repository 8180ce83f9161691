/// <summary>
/// Service request that answers with AudioBufferData.
/// </summary>
internal interface ILeagueStateRequest : Svelto.ServiceLayer.IAnswerOnComplete<AudioBufferData>, Svelto.ServiceLayer.IServiceRequest
{
}
