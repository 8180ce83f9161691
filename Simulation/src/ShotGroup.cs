/*
 * ShotGroup pairs a group id with a list of stat entries, set once through the constructor.
 * PhotonServiceRequest turns a Photon operation response into a typed result. HandleResponse asks
 * the subclass's ParseResponse for the result, sends any exception to OnOperationError and stops
 * there. On success it passes the result to the succeed callback of an answer typed for TResult.
 */
using System;
using System.Collections.Generic;

internal sealed class ShotGroup
{
    private int groupId;

    private List<InGameStatEntry> shots;

    public ShotGroup(int groupId, List<InGameStatEntry> shots)
    {
        SetGroupId(groupId);
        SetShots(shots);
    }

    public int GetGroupId()
    {
        return groupId;
    }

    private void SetGroupId(int value)
    {
        groupId = value;
    }

    public List<InGameStatEntry> GetShots()
    {
        // Returns the stored list itself, so changes by callers affect the group.
        return shots;
    }

    private void SetShots(List<InGameStatEntry> value)
    {
        shots = value;
    }
}
internal abstract class PhotonServiceRequest<TData, TResult> : ServiceRequestBase<TData> where TData : ResponseData
{
    public PhotonServiceRequest(string key, string name, int code)
        : base(key, name, code)
    {
    }

    protected override void HandleResponse(global::ExitGames.Client.Photon.OperationResponse response)
    {
        TResult result;
        try
        {
            result = ParseResponse(response);
        }
        catch (global::System.Exception ex)
        {
            OnOperationError(ex);
            return;
        }
        // An answer that is not an IServiceAnswer<TResult>, or that has no succeed callback,
        // receives nothing, and no error is raised.
        global::Svelto.ServiceLayer.IServiceAnswer<TResult> serviceAnswer = this.serviceAnswer as global::Svelto.ServiceLayer.IServiceAnswer<TResult>;
        if (serviceAnswer != null && serviceAnswer.succeed != null)
        {
            serviceAnswer.succeed.Invoke(result);
        }
    }

    protected abstract TResult ParseResponse(global::ExitGames.Client.Photon.OperationResponse response);
}
