using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the power bar's settings (operation 51, no parameters); parameter 1 of
/// the answer is the bar's refill time. The answer is kept for the session, and a later request
/// answers from it.
/// </summary>
internal sealed class PowerBarSettingsRequest : ServiceRequestBase2<PowerBarSettingsData>, IPowerBarSettingsRequest
{
    public override void Execute()
    {
        if (CachedGameData.powerBarSettings != null)
        {
            IServiceAnswer<PowerBarSettingsData> answer = serviceAnswer as IServiceAnswer<PowerBarSettingsData>;
            if (answer != null && answer.succeed != null)
                answer.succeed(CachedGameData.powerBarSettings);
        }
        else
        {
            base.Execute();
        }
    }

    public IServiceRequest SetAnswer(IServiceAnswer<PowerBarSettingsData> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.GetPowerBarSettings;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override PowerBarSettingsData ParseResponse(OperationResponse response)
    {
        CachedGameData.powerBarSettings = new PowerBarSettingsData(Convert.ToSingle(response.Parameters[1]));
        return CachedGameData.powerBarSettings;
    }
}
