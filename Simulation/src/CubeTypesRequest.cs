/*
 * Supplies the cube type table, either from a process-wide cache in CachedGameData or from a
 * server operation whose reply is parsed into CubeInfo records. Execute answers from the cache
 * when it is filled. Otherwise the base request runs, and HandleResponse parses each entry, fills
 * the cache and reports completion. ClearCache empties the cache so the next Execute goes back to
 * the server. Callers receive a new dictionary copied from the cache, so changing it leaves the
 * cache unchanged.
 */
using System;
using System.Collections.Generic;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;
using UnityEngine;

internal sealed class CubeTypesRequest : ServerRequest, IAnswerOnComplete<Dictionary<CubeTypeID, CubeInfo>>, ICubeTypesRequest, IServiceRequest, IAbstractTask, ITask
{
	private event Action<bool> onComplete;

	private bool m_isDone;

	private float m_progress;

	public CubeTypesRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085898), 3)
	{
	}

	public bool isDone
	{
		get
		{
			return this.m_isDone;
		}
		private set
		{
			this.m_isDone = value;
		}
	}

	public float progress
	{
		get
		{
			return this.m_progress;
		}
		private set
		{
			this.m_progress = value;
		}
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		this.onComplete = (Action<bool>)Delegate.Combine(this.onComplete, action);
		return this;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<CubeTypeID, CubeInfo>> answer)
	{
		this.serviceAnswer = answer;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 0;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	public override void Execute()
	{
		// On a cache hit the answer is given at once and the task is marked finished, with no
		// server round trip.
		if (CachedGameData.cubeInfos != null)
		{
			IServiceAnswer<Dictionary<CubeTypeID, CubeInfo>> serviceAnswer = this.serviceAnswer as IServiceAnswer<Dictionary<CubeTypeID, CubeInfo>>;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(new Dictionary<CubeTypeID, CubeInfo>(CachedGameData.cubeInfos));
			}
			this.m_isDone = true;
			this.m_progress = 1f;
			if (this.onComplete != null)
			{
				this.onComplete(true);
			}
		}
		else
		{
			base.Execute();
		}
	}

	public void ClearCache()
	{
		CachedGameData.cubeInfos = null;
	}

	protected override void HandleResponse(OperationResponse response)
	{
		IServiceAnswer<Dictionary<CubeTypeID, CubeInfo>> serviceAnswer = this.serviceAnswer as IServiceAnswer<Dictionary<CubeTypeID, CubeInfo>>;
		Dictionary<CubeTypeID, CubeInfo> lastResponse = new Dictionary<CubeTypeID, CubeInfo>();
		Dictionary<Int3, CubeInfo> dictionary = new Dictionary<Int3, CubeInfo>();
		// Parameter 1 maps hexadecimal id strings to per-cube hashtables. One foliage dictionary
		// is shared by all entries, so position clashes are found across the whole reply.
		foreach (KeyValuePair<string, Hashtable> keyValuePair in (Dictionary<string, Hashtable>)response.Parameters[1])
		{
			// The key is parsed as base 16, so "1A" gives 26. A non-hex key throws FormatException
			// and stops the parse before the cache is written.
			uint a = Convert.ToUInt32(keyValuePair.Key, 16);
			Hashtable b = keyValuePair.Value;
			CubeInfo deckCubeData = this.GetDeckCubeData(a, b, ref dictionary);
			lastResponse.Add(deckCubeData.ID, deckCubeData);
		}
		// The cache is replaced only after every entry has parsed without throwing.
		CachedGameData.cubeInfos = new Dictionary<CubeTypeID, CubeInfo>(lastResponse);
		this.m_isDone = true;
		this.m_progress = 1f;
		// The success answer is stored in the inherited onCompleted field rather than called here,
		// while onComplete listeners are invoked directly below.
		this.onCompleted = delegate()
		{
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(new Dictionary<CubeTypeID, CubeInfo>(CachedGameData.cubeInfos));
			}
		};
		if (this.onComplete != null)
		{
			this.onComplete(true);
		}
	}

	private CubeInfo GetDeckCubeData(uint id, Hashtable hash, ref Dictionary<Int3, CubeInfo> foliage)
	{
		CubeInfo deckCubeData = new CubeInfo();
		deckCubeData.ID = (CubeTypeID)id;
		deckCubeData.HotBarSlotID = 0u;
		if (hash.ContainsKey(ResourceStrings.Lookup(-700085910)))
		{
			deckCubeData.HotBarSlotID = Convert.ToUInt32(hash[ResourceStrings.Lookup(-700085910)]);
		}
		// An expiry date in the future is turned into a point on Unity's realtimeSinceStartup
		// clock. With 90 seconds left and realtimeSinceStartup at 10, ExpirationTime becomes 100.
		// A missing or past date leaves it 0.
		DateTime d = DateTime.UtcNow;
		bool flag = false;
		if (hash.ContainsKey(ResourceStrings.Lookup(-700085933)))
		{
			d = Convert.ToDateTime(hash[ResourceStrings.Lookup(-700085933)]);
			if (d > DateTime.UtcNow)
			{
				flag = true;
			}
		}
		if (flag)
		{
			deckCubeData.ExpirationTime = Time.realtimeSinceStartup + (float)(d - DateTime.UtcNow).TotalSeconds;
		}
		else
		{
			deckCubeData.ExpirationTime = 0f;
		}
		int num = 0;
		int num2 = 0;
		if (hash.ContainsKey(ResourceStrings.Lookup(-700110815)))
		{
			num = Convert.ToInt32(hash[ResourceStrings.Lookup(-700110815)]);
		}
		if (hash.ContainsKey(ResourceStrings.Lookup(-700107582)))
		{
			num2 = Convert.ToInt32(hash[ResourceStrings.Lookup(-700107582)]);
		}
		// Coordinates 0,0, which is also what two missing keys give, mark the cube unique and skip
		// the position check. Any other pair must be free in foliage, or CubeDataException reports
		// both ids and the position.
		if (num == 0 && num2 == 0)
		{
			deckCubeData.IsUnique = true;
		}
		else
		{
			deckCubeData.IsUnique = false;
			deckCubeData.Location2d = new Int3(num, num2, 0);
			CubeInfo deckCubeData2 = null;
			if (foliage.TryGetValue(deckCubeData.Location2d, out deckCubeData2))
			{
				throw new CubeDataException(ResourceStrings.Lookup(-700085942) + deckCubeData.ID + ResourceStrings.Lookup(-700085597) + deckCubeData2.ID + ResourceStrings.Lookup(-700085609) + deckCubeData.Location2d.x + ResourceStrings.Lookup(-700094770) + deckCubeData.Location2d.y);
			}
			foliage.Add(deckCubeData.Location2d, deckCubeData);
		}
		deckCubeData.ExpirationCost = 0u;
		if (hash.ContainsKey(ResourceStrings.Lookup(-700085518)))
		{
			deckCubeData.ExpirationCost = Convert.ToUInt32(hash[ResourceStrings.Lookup(-700085518)]);
		}
		deckCubeData.PurchaseTime = 0u;
		if (hash.ContainsKey(ResourceStrings.Lookup(-700085511)))
		{
			deckCubeData.PurchaseTime = Convert.ToUInt32(hash[ResourceStrings.Lookup(-700085511)]);
		}
		return deckCubeData;
	}
}
