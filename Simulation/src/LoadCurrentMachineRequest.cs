using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the robot of the player's selected garage slot (operation 42). The
/// answer has the shape of one slot's answer (operation 43): the slot under 45, movement categories
/// 56, robot data 49, tier 50, cube count 51, weapon order 52. The slot is cached in
/// CachedGameData.garageSlots and answered as a snapshot.
/// </summary>
internal sealed class LoadCurrentMachineRequest : ServiceRequestBase2<GarageSlotSnapshot>, IAnswerOnComplete<GarageSlotSnapshot>, GarageSlotGet, IServiceRequest
{
    event Action<bool> onComplete;

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public LoadCurrentMachineRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085281), 3)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<GarageSlotSnapshot> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> callback)
    {
        onComplete += callback;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 42;
    }

    /// <summary>
    /// A task runner sees the request done once the answer has been handed on.
    /// </summary>
    protected override void HandleResponse(OperationResponse response)
    {
        base.HandleResponse(response);
        isDone = true;
        progress = 1f;
        if (onComplete != null)
        {
            onComplete(true);
        }
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override GarageSlotSnapshot ParseResponse(OperationResponse response)
    {
        uint slotId = (uint)Convert.ToInt32(response.Parameters[45]);
        int[] movements = (int[])response.Parameters[56];
        GarageSlotData slot;
        if (!CachedGameData.garageSlots.TryGetValue(slotId, out slot))
        {
            slot = new GarageSlotData();
            CachedGameData.garageSlots.Add(slotId, slot);
        }
        slot.machineModel = new MachineModel((byte[])response.Parameters[49]);
        slot.robotTier = (uint)Convert.ToInt32(response.Parameters[50]);
        slot.cubesNumber = (uint)Convert.ToInt32(response.Parameters[51]);
        slot.weaponOrder = new WeaponOrder((int[])response.Parameters[52]);
        slot.movementCategories = new Svelto.DataStructures.FasterList<MovementCategory>(movements.Length);
        foreach (int movement in movements)
        {
            slot.movementCategories.Add((MovementCategory)movement);
        }

        GarageSlotSnapshot snapshot = new GarageSlotSnapshot();
        snapshot.SlotId = slotId;
        snapshot.RobotData = new MachineModel(slot.machineModel);
        snapshot.robotTier = slot.robotTier;
        snapshot.cubesNumber = slot.cubesNumber;
        snapshot.weaponOrder = slot.weaponOrder;
        snapshot.movementCategories = slot.movementCategories;
        return snapshot;
    }
}
