using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RobotModelUploadTask : ServiceRequestBase2<IdTimestamp>, Svelto.ServiceLayer.IAnswerOnComplete<IdTimestamp>, Svelto.ServiceLayer.IServiceRequest<SaveRobotArgs>, SaveRobotRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<IdTimestamp> answer)
    {
        serviceAnswer = new Svelto.ServiceLayer.ServiceAnswer<IdTimestamp>(answer.succeed, delegate (Svelto.ServiceLayer.ServiceBehaviour behaviour)
        {
            onComplete(true);
            SetIsDone(true);
            SetProgress(1f);
            answer.failed(behaviour);
        });
        return this;
    }

    public bool isDone { get { return done; } }

    private void SetIsDone(bool value)
    {
        done = value;
    }

    public float progress { get { return currentProgress; } }

    private void SetProgress(float value)
    {
        currentProgress = value;
    }

    public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> action)
    {
        onComplete += action;
        return this;
    }

    public void Inject(SaveRobotArgs args)
    {
        saveArgs = args;
    }

    protected override byte GetOperationCode()
    {
        return 41;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        slotIndex = (int)CachedGameData.itemIds[0];
        string text = CachedGameData.garageSlots[(uint)slotIndex].uniqueId.ToString();
        byte[] compresesdRobotData = saveArgs.Machine.GetCompressedRobotData();
        byte[] compressedRobotColorData = saveArgs.Machine.GetCompressedRobotColorData();
        int[] item = saveArgs.Order.Serialise();

        var operationRequest = new OperationRequest
        {
            Parameters = new Dictionary<byte, object>()
        };

        operationRequest.Parameters[(byte)54] = text;
        operationRequest.Parameters[(byte)45] = slotIndex;
        operationRequest.Parameters[(byte)46] = compresesdRobotData;
        operationRequest.Parameters[(byte)33] = compressedRobotColorData;
        operationRequest.Parameters[(byte)52] = item;
        operationRequest.OperationCode = GetOperationCode();

        return operationRequest;
    }

    protected override IdTimestamp ParseResponse(OperationResponse response)
    {
        CachedGameData.garageSlots[(uint)slotIndex].machineModel = new MachineModel(saveArgs.Machine);
        int item = Convert.ToInt32(response.Parameters[(byte)47]);
        onComplete(true);
        SetIsDone(true);
        SetProgress(1f);
        return new IdTimestamp(item, (uint)slotIndex);
    }

    private SaveRobotArgs saveArgs;
    private int slotIndex;
    private System.Action<bool> onComplete = delegate (bool success) { };
    private bool done = false;
    private float currentProgress = 0f;
}
