using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Removes a member from the cached current party after the server replies to a request for that
/// member.
/// </summary>
internal sealed class CachedProfileRequest : CancelableServiceRequest<Party>, IServiceRequest<string>, IAnswerOnComplete<Party>, ICachedProfileRequest, IServiceRequest
{
  private string memberId;

  public CachedProfileRequest()
    : base("PlayerDataManager", "GetPlayerStatRequest", 0)
  {
  }

  protected override byte GetOperationCode()
  {
    return 14;
  }

  public void Inject(string a)
  {
    this.memberId = a;
  }

  public IServiceRequest SetAnswer(IServiceAnswer<Party> a)
  {
    this.serviceAnswer = a;
    return this;
  }

  protected override Party ParseResponse(OperationResponse a)
  {
    // If the removal would leave at most one member, the whole party is reset to a new, empty
    // Party instead.
    if (ChatSessionState.CurrentParty.IsInitialized() && ChatSessionState.CurrentParty.HasMember(this.memberId))
    {
      if (ChatSessionState.CurrentParty.GetMemberCount() <= 2)
        ChatSessionState.CurrentParty = new Party();
      else
        ChatSessionState.CurrentParty.RemoveMember(this.memberId);
    }
    // Returns a clone, so the answer cannot modify the shared party state.
    return (Party) ChatSessionState.CurrentParty.Clone();
  }

  protected override OperationRequest BuildOperationRequest()
  {
    return new OperationRequest() { OperationCode = this.GetOperationCode(), Parameters = new System.Collections.Generic.Dictionary<byte, object>() { { (byte) 1, (object) this.memberId } } };
  }
}
