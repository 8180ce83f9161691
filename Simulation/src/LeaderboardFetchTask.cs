#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.Linq;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using ExitGames.Client.Photon;
		 
/// <summary>
/// Fetches the list of versioned names once per session and answers every later request from the
/// cached copy in CachedGameData.profileData.
/// </summary>
internal sealed class LeaderboardFetchTask : global::ServerRequest, Svelto.ServiceLayer.IAnswerOnComplete<global::ComponentListHolder>, global::IOperationSource, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    private global::System.Action<bool> onCompleteCallbacks;
    private global::System.Boolean done;
    private global::System.Single progressValue;

    public global::System.Boolean isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone( global::System.Boolean value )
    {
		this.done = value;
    }

    public global::System.Single progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress( global::System.Single value )
    {
		this.progressValue = value;
    }

    public override void Execute()
    {
        // Creates the cache holder on first use so the entries check below cannot hit a null
        // reference.
        if (CachedGameData.profileData == null)
			CachedGameData.profileData = new SearchFilter();
		// Non-null entries mean an earlier response was cached, so the answer is served locally
		// and no request is sent.
		if (CachedGameData.profileData.entries != null)
		{
			ComponentListHolder response = new ComponentListHolder();
			response.componentList = CachedGameData.profileData.entries;
			IServiceAnswer<ComponentListHolder> answer = this.serviceAnswer as IServiceAnswer<ComponentListHolder>;
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(response);
			}
			// Completion must still run on the cached path, or callers waiting on isDone or
			// OnComplete would never continue.
			Complete();
			return;
		}
		base.Execute();
    }

    protected override void HandleResponse( OperationResponse operationResponse )
    {
        // Parameter key 1 carries a dictionary of per-item hashtables, and any other shape throws
        // an invalid cast.
        Dictionary<string, Hashtable> items = (Dictionary<string, Hashtable>)((Dictionary<byte, object>)operationResponse.Parameters)[(byte)1];
		ComponentListHolder response = new ComponentListHolder();
		int size = items.Count;
		// Only a response with exactly six items is accepted; any other count throws and nothing
		// is cached.
		if (size != 6)
		{
			throw new Exception(global::ResourceStrings.Lookup(-700162967));
		}
		response.componentList = new List<VersionedName>();
		foreach (Hashtable value in items.Values)
		{
			VersionedName itemData = new VersionedName();
			itemData.MinorVersion = Convert.ToUInt32(value[global::ResourceStrings.Lookup(-700162675)]);
			itemData.MajorVersion = Convert.ToUInt32(value[global::ResourceStrings.Lookup(-700162576)]);
			itemData.ItemName = Convert.ToString(value[global::ResourceStrings.Lookup(-700162591)]);
			response.componentList.Add(itemData);
		}
		// Sorts ascending by MinorVersion, so the cached list does not depend on dictionary order.
		response.componentList.Sort(
			delegate( VersionedName item1, VersionedName item2 )
			{
				return item1.MinorVersion.CompareTo(item2.MinorVersion);
			}
		);
		// Caches the result before completing, so the next Execute takes the early-return path.
		CachedGameData.profileData.entries = response.componentList;
		// The answer is sent through onCompleted instead of directly, unlike the cached path, so
		// the base class decides when it runs.
		onCompleted = delegate()
		{
			IServiceAnswer<ComponentListHolder> answer = this.serviceAnswer as IServiceAnswer<ComponentListHolder>;
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(response);
			}
		};
		Complete();
    }

    private void Complete()
    {
        // Done and progress are set before the callbacks run, so a callback that reads them sees
        // the finished state.
        this.SetDone( true );
		this.SetProgress( 1f );
		if (this.onCompleteCallbacks != null)
		{
			this.onCompleteCallbacks.Invoke( true );
		}
    }

    public LeaderboardFetchTask() : base(global::ResourceStrings.Lookup(-700098106), global::ResourceStrings.Lookup(-700162958), 0)
    {
    }

    protected override global::System.Byte GetOperationCode()
    {
        return (byte) 67;
    }

    protected override global::ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = this.GetOperationCode() };
        return request;
    }

    public Svelto.Tasks.IAbstractTask OnComplete( global::System.Action<bool> callback )
    {
        // Callbacks accumulate, so registering the same delegate twice invokes it twice.
        this.onCompleteCallbacks += callback;
        return this;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer( global::Svelto.ServiceLayer.IServiceAnswer<global::ComponentListHolder> answer )
    {
        this.serviceAnswer = answer;
        return this;
    }
}
