using System;

internal sealed class GarageSlotsRequest : ServiceRequestBase2<GarageSlotSnapshot>, Svelto.ServiceLayer.IAnswerOnComplete<GarageSlotSnapshot>, Svelto.ServiceLayer.IServiceRequest<GarageSlotRequestData>, IPhotonOperation2, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    uint _slotId;
    Action<bool> _onComplete;

    /// <summary>
    /// The 3 is passed to the base request; its meaning is defined there.
    /// </summary>
    public GarageSlotsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085281), 3)
    {
    }

    public bool isDone { get; private set; }
    public float progress { get; private set; }

    protected override byte GetOperationCode()
    {
        return 43;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<GarageSlotSnapshot> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        // Parameter keys here and in ParseResponse must match the server protocol: 45 is the slot
        // id.
        operationRequest.Parameters[45] = (int)_slotId;
        operationRequest.OperationCode = GetOperationCode();
        return operationRequest;
    }

    public void Inject(GarageSlotRequestData data)
    {
        _slotId = data.Timestamp;
    }

    /// <summary>
    /// A slot is served from cache only when it exists and has a model; otherwise the server is
    /// asked.
    /// </summary>
    public override void Execute()
    {
        if (!CachedGameData.garageSlots.ContainsKey(_slotId) || CachedGameData.garageSlots[_slotId].machineModel == null)
        {
            base.Execute();
        }
        else
        {
            AnswerFromCache(serviceAnswer as Svelto.ServiceLayer.IServiceAnswer<GarageSlotSnapshot>);

            // Completion fires even if the answer is null, so waiting tasks always finish.
            MarkComplete();
        }
    }

    void AnswerFromCache(Svelto.ServiceLayer.IServiceAnswer<GarageSlotSnapshot> answer)
    {
        if (answer != null && answer.succeed != null)
        {
            GarageSlotSnapshot snapshot = BuildSnapshot();
            answer.succeed(snapshot);
        }
    }

    GarageSlotSnapshot BuildSnapshot()
    {
        GarageSlotSnapshot snapshot = new GarageSlotSnapshot();
        snapshot.SlotId = _slotId;
        // The model is copied, so callers editing the snapshot do not change the cache.
        snapshot.RobotData = new MachineModel(CachedGameData.garageSlots[_slotId].machineModel);
        snapshot.robotTier = CachedGameData.garageSlots[_slotId].robotTier;
        snapshot.cubesNumber = CachedGameData.garageSlots[_slotId].cubesNumber;
        snapshot.weaponOrder = CachedGameData.garageSlots[_slotId].weaponOrder;
        snapshot.movementCategories = CachedGameData.garageSlots[_slotId].movementCategories;
        return snapshot;
    }

    protected override GarageSlotSnapshot ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The server's slot id is used as the cache key, not _slotId, so BuildSnapshot reads
        // _slotId's entry and relies on the two being equal.
        var machineIndex = (uint)Convert.ToInt32(response.Parameters[45]);
        int[] movementArray;
        movementArray = (int[])response.Parameters[56];
        byte[] buffer = (byte[])response.Parameters[49];
        int rtier = Convert.ToInt32(response.Parameters[50]);
        int cubeNumber = Convert.ToInt32(response.Parameters[51]);
        int[] weaponsOrder = (int[])response.Parameters[52];
        MachineModel machineModel = new MachineModel(buffer);
        if (!CachedGameData.garageSlots.ContainsKey(machineIndex))
        {
            CachedGameData.garageSlots.Add(machineIndex, new GarageSlotData());
        }
        CachedGameData.garageSlots[machineIndex].machineModel = machineModel;
        CachedGameData.garageSlots[machineIndex].robotTier = (uint)rtier;
        CachedGameData.garageSlots[machineIndex].cubesNumber = (uint)cubeNumber;
        CachedGameData.garageSlots[machineIndex].weaponOrder = new WeaponOrder(weaponsOrder);

        // Capacity is preset to the array length to avoid regrowth while filling.
        CachedGameData.garageSlots[machineIndex].movementCategories = new Svelto.DataStructures.FasterList<MovementCategory>(movementArray.Length);
        foreach (int i in movementArray)
        {
            CachedGameData.garageSlots[machineIndex].movementCategories.Add((MovementCategory)i);
        }

        // Completes before the snapshot is built and returned.
        MarkComplete();

        return BuildSnapshot();
    }

    void MarkComplete()
    {
        isDone = true;
        progress = 1f;
        if (_onComplete != null)
        {
            _onComplete(true);
        }
    }

    public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> callback) 
    {
        _onComplete += callback;
        return this;
    }
}
