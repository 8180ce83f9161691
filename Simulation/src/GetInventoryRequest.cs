/*
 * Fetches the robot inventory as a map from id to VersionedName2. When CachedGameData.itemsById is
 * filled it answers from that cache; otherwise it sends the server operation and fills the cache
 * from the response. Answers always receive a copy of the cached map, so callers cannot alter the
 * cache through it. ClearResult empties the cache so that the next Execute goes back to the
 * server.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

class GetInventoryRequest : ServerRequest, IAnswerOnComplete<Dictionary<uint, VersionedName2>>, IInventoryAnswer, IServiceRequest, IAbstractTask, ITask
{
	public GetInventoryRequest() : base("robot-service", "robots-getall", 3)
	{
	}

	private event Action<bool> completed;

	public bool isDone { get; private set; }

	public float progress { get; private set; }

	public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<uint, VersionedName2>> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public IAbstractTask OnComplete(Action<bool> callback)
	{
		completed += callback;
		return this;
	}

	override protected byte GetOperationCode()
	{
		return 6;
	}

	override protected ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		// On a cache hit no request is sent; the task is marked done and completion callbacks
		// receive true at once.
		if (CachedGameData.itemsById != null)
		{
			IServiceAnswer<Dictionary<uint, VersionedName2>> answer = serviceAnswer as IServiceAnswer<Dictionary<uint, VersionedName2>>;
			isDone = true;
			progress = 1f;
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(new Dictionary<uint, VersionedName2>(CachedGameData.itemsById));
			}
			if (completed != null)
			{
				completed(true);
			}
		}
		else
		{
			base.Execute();
		}
	}

	public void ClearResult()
	{
		CachedGameData.itemsById = null;
	}

	override protected void HandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		IServiceAnswer<Dictionary<uint, VersionedName2>> answer = serviceAnswer as IServiceAnswer<Dictionary<uint, VersionedName2>>;
		// Parameter 1 must hold a map from string keys to Hashtables; any other type makes the
		// cast throw.
		Dictionary<string, ExitGames.Client.Photon.Hashtable> responseTable = (Dictionary<string, ExitGames.Client.Photon.Hashtable>)response.Parameters[1];

		Dictionary<uint, VersionedName2> robots = new Dictionary<uint, VersionedName2>();
		foreach (var entry in responseTable)
		{
			// Keys arrive as hexadecimal strings, so "1A" becomes 26. Two keys that parse to the
			// same number, such as "1a" and "1A", make Add throw.
			uint entryID = System.Convert.ToUInt32(entry.Key, 16);
			ExitGames.Client.Photon.Hashtable entryHT = entry.Value;
			VersionedName2 asset = CreateGarageRobotData(entryID, entryHT);
			robots.Add(entryID, asset);
		}
		isDone = true;
		progress = 1f;
		CachedGameData.itemsById = new Dictionary<uint, VersionedName2>(robots);
		onCompleted = () =>
		{
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(new Dictionary<uint, VersionedName2>(CachedGameData.itemsById));
			}
		};
		if (completed != null)
		{
			completed(true);
		}
		return;
	}

	/// <summary>
	/// Each field is optional: a missing slot or owner becomes an empty string, and a missing
	/// baseAliasId becomes 0.
	/// </summary>
	private VersionedName2 CreateGarageRobotData(uint assetId, ExitGames.Client.Photon.Hashtable data)
	{
		string slot = string.Empty;
		if (data.ContainsKey("slot"))
		{
			slot = System.Convert.ToString(data["slot"]);
		}
		string ownerID = string.Empty;
		if (data.ContainsKey("assetOwnerId"))
		{
			ownerID = System.Convert.ToString(data["assetOwnerId"]);
		}
		uint tagID = 0;
		if (data.ContainsKey("baseAliasId"))
		{
			tagID = System.Convert.ToUInt32(data["baseAliasId"]);
		}
		return new VersionedName2(slot, ownerID, tagID);
	}
}
