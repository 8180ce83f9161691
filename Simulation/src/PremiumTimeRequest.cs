using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;

using Svelto.ServiceLayer;

internal sealed class PremiumTimeRequest : ServiceRequestBase2<TimedSequence>, IAnswerOnComplete<TimedSequence>, IServiceRequest<int>, IServiceRequestMarker2, IServiceRequest
{

    /// <summary>
    /// A request for the premium time left, sent with the player group as parameter 76.
    /// </summary>
    public PremiumTimeRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081982), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 0x41;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<TimedSequence> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 76, this.playerGroup } },
            OperationCode = this.GetOperationCode()
        };
    }

    public void Inject(int playerGroup)
    {
        this.playerGroup = playerGroup;
    }

    protected override TimedSequence ParseResponse(OperationResponse operationResponse)
    {
        OperationResponse response = operationResponse;

        // Parameter 77 must hold a Hashtable with byte keys 8, 13, 14 and 15 for days, hours,
        // minutes and seconds. A missing or wrong-typed value throws.
        Hashtable penaltyProperties = ((Hashtable)response.Parameters[77]);
        int days = System.Convert.ToInt32(penaltyProperties[(byte)8]);
        int hours = System.Convert.ToInt32(penaltyProperties[(byte)13]);
        int minutes = System.Convert.ToInt32(penaltyProperties[(byte)14]);
        int seconds = System.Convert.ToInt32(penaltyProperties[(byte)15]);
        uint penaltySpan = System.Convert.ToUInt32(penaltyProperties[ResourceStrings.Lookup(-700082120)]);
        TimeSpan penaltyForLoad = new TimeSpan(days, hours, minutes, seconds);
        CachedGameData.idList[1] = penaltySpan;
        CachedGameData.profileData.timeout = penaltyForLoad;
        // The UTC receipt time is recorded only when time remains. Otherwise MinValue marks it as
        // unset, so later countdowns can subtract elapsed time.
        if (penaltyForLoad.TotalSeconds > 0.0)
        {
            CachedGameData.profileData.lastUpdate = DateTime.UtcNow;
        }
        else
        {
            CachedGameData.profileData.lastUpdate = DateTime.MinValue;
        }
        return new TimedSequence(penaltyForLoad, penaltySpan);
    }

    private int playerGroup;
}
