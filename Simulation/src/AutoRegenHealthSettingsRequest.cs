using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class AutoRegenHealthSettingsRequest : ServiceRequestBase2<AutoRegenHealthSettingsData>, IAnswerOnComplete<AutoRegenHealthSettingsData>, IAutoRegenHealthRequest, IServiceRequest
{
    public AutoRegenHealthSettingsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700084550), 3) { }

    void IServiceRequest.Execute()
    {
        //If the value was already retrieved, return that
        if (CachedGameData.autoRegenSettings != null)
        {
            IServiceAnswer<AutoRegenHealthSettingsData> serviceAnswer = this.serviceAnswer as IServiceAnswer<AutoRegenHealthSettingsData>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
                serviceAnswer.succeed(CachedGameData.autoRegenSettings);
        }
        else
        {
            base.Execute();
        }
    }

    IServiceRequest IAnswerOnComplete<AutoRegenHealthSettingsData>.SetAnswer(IServiceAnswer<AutoRegenHealthSettingsData> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 35;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override AutoRegenHealthSettingsData ParseResponse(OperationResponse response)
    {
        AutoRegenHealthSettingsData autoRegenHealthSettingsData = new AutoRegenHealthSettingsData((byte[])((Dictionary<byte, object>)response.Parameters)[(byte)37]);
        CachedGameData.autoRegenSettings = autoRegenHealthSettingsData;
        return autoRegenHealthSettingsData;
    }
}
