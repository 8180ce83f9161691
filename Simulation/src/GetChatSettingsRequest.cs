using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the player's chat settings (operation 18) and keeps them in
/// CachedGameData.audioData, where saving the settings (operation 19) writes too; a later request
/// answers from there. The answer carries the name under parameter 2, the enabled flag under 7, the
/// visible flag under 18 (the keys the save sends) and the settings' values under 1.
/// </summary>
internal sealed class GetChatSettingsRequest : ServiceRequestBase2<RequestOptions>, IAnswerOnComplete<RequestOptions>, IGetChatSettingsRequest, IServiceRequest
{
    public GetChatSettingsRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<RequestOptions> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        if (CachedGameData.audioData == null)
        {
            base.Execute();
            return;
        }
        IServiceAnswer<RequestOptions> answer = serviceAnswer as IServiceAnswer<RequestOptions>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(CachedGameData.audioData);
        }
    }

    protected override byte GetOperationCode()
    {
        return 18;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override RequestOptions ParseResponse(OperationResponse response)
    {
        RequestOptions options = new RequestOptions();
        options.headers = new Dictionary<string, string>((Dictionary<string, string>)response.Parameters[1]);
        options.name = (string)response.Parameters[2];
        options.isEnabled = Convert.ToBoolean(response.Parameters[7]);
        options.isVisible = Convert.ToBoolean(response.Parameters[18]);
        CachedGameData.audioData = options;
        return options;
    }
}
