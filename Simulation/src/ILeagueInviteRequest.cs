/// <summary>
/// Service request that takes SettingEntry and answers with Party.
/// </summary>
internal interface ILeagueInviteRequest : Svelto.ServiceLayer.IServiceRequest<SettingEntry>, Svelto.ServiceLayer.IAnswerOnComplete<Party>, Svelto.ServiceLayer.IServiceRequest
{
}
