using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

sealed class GetGarageSlotRequest : ServiceRequestBase2<GameConstant>, IAnswerOnComplete<GameConstant>, IGetGarageSlotRequest, IServiceRequest
{
    public GetGarageSlotRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085089), 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<GameConstant> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    /// <summary>
    /// The operation code must match the one the server dispatches on.
    /// </summary>
    protected override byte GetOperationCode()
    {
        return 38;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }
    protected override GameConstant ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {

        GameConstant gameConstant;
        // Parameter keys 40 to 42 and 45 form the response layout that the server is expected to
        // send.
        uint curTierLevel = (uint)Convert.ToInt32(response.Parameters[45]);

        gameConstant = new GameConstant();
        gameConstant.tierLevel = curTierLevel;
        gameConstant.key = (string)response.Parameters[42];
        String seasonId = (string)response.Parameters[40];
        String tierId = (string)response.Parameters[41];

        // The season and tier strings must parse as unsigned integers, otherwise Convert throws.
        gameConstant.uniqueSlotID = new UniqueSlotIdentifier(Convert.ToUInt32(seasonId), Convert.ToUInt32(tierId));

        GarageSlotData gSlotData = new GarageSlotData();
        gSlotData.name = gameConstant.key;
        gSlotData.machineModel = new MachineModel();
        gSlotData.uniqueId = gameConstant.uniqueSlotID;
        gSlotData.weaponOrder = new WeaponOrder(new int[0]);
        gSlotData.movementCategories = new FasterList<MovementCategory>();

        // The slot is cached under the tier level, replacing any earlier entry with that level.
        CachedGameData.garageSlots[curTierLevel] = gSlotData;
        return gameConstant;
    }
}
