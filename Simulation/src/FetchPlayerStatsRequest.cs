using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Returns three stat values. It answers from the cache when it can and goes to the server only
/// when both cached sources are empty.
/// </summary>
internal sealed class FetchPlayerStatsRequest : ServerRequest, IPhotonRequest3, IAnswerOnComplete<ItemCounts>, IServiceRequest, IAbstractTask, ITask
{
	private event Action<bool> _onComplete;

	private bool _isDone;

	private float _progress;

	public FetchPlayerStatsRequest()
		: base("BattlePlayer", "AttackTeam?WhereID=Position==1", 3)
	{
	}

	public bool isDone
	{
		get
		{
			return _isDone;
		}
		private set
		{
			_isDone = value;
		}
	}

	public float progress
	{
		get
		{
			return _progress;
		}
		private set
		{
			_progress = value;
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ItemCounts> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public IAbstractTask OnComplete(Action<bool> completed)
	{
		_onComplete += completed;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 5;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		// profileData is created before anything reads it, so the levelMin check below cannot hit
		// null.
		if (CachedGameData.profileData == null)
		{
			CachedGameData.profileData = new SearchFilter();
		}
		// The first cached source is the values saved by a previous response. Both branches mark
		// the request done and call the callbacks without any network call.
		if (CachedGameData.profileData.levelMin.HasValue)
		{
			IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
			ItemCounts itemCounts = new ItemCounts();
			itemCounts.first = CachedGameData.profileData.levelMin.Value;
			itemCounts.second = CachedGameData.profileData.levelMax.Value;
			itemCounts.third = CachedGameData.profileData.countLimit.Value;
			isDone = true;
			progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(itemCounts);
			}
			if (_onComplete != null)
			{
				_onComplete(true);
			}
		}
		else if (CachedGameData.propertyTables != null && CachedGameData.propertyTables.ContainsKey(ResourceStrings.Lookup(-700086024)))
		{
			IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
			ItemCounts itemCounts = new ItemCounts();
			itemCounts.first = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
			itemCounts.second = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
			itemCounts.third = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
			isDone = true;
			progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(itemCounts);
			}
			if (_onComplete != null)
			{
				_onComplete(true);
			}
		}
		else
		{
			// Only reached with no cached values at all.
			base.Execute();
		}
	}

	/// <summary>
	/// Clears both cached sources, so the next Execute goes to the server. profileData must already
	/// exist here.
	/// </summary>
	public void ResetCachedStats()
	{
		CachedGameData.propertyTables = null;
		CachedGameData.profileData.levelMin = null;
		CachedGameData.profileData.levelMax = null;
		CachedGameData.profileData.countLimit = null;
	}

	protected override void HandleResponse(OperationResponse operationResponse)
	{
		IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
		// Parameter key 1 holds the stat tables. A missing key or a different type throws.
		ItemCounts itemCounts = MapParametersToStats((Dictionary<string, Hashtable>)operationResponse.Parameters[1]);
		isDone = true;
		progress = 1f;
		CachedGameData.propertyTables = (Dictionary<string, Hashtable>)operationResponse.Parameters[1];
		CachedGameData.profileData.levelMin = itemCounts.first;
		CachedGameData.profileData.levelMax = itemCounts.second;
		CachedGameData.profileData.countLimit = itemCounts.third;
		// The success answer is deferred to onCompleted and rebuilt from the cached tables. This
		// throws if the expected keys are absent, even though MapParametersToStats tolerated them
		// missing.
		onCompleted = delegate
		{
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				ItemCounts cachedCounts = new ItemCounts();
				cachedCounts.first = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
				cachedCounts.second = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
				cachedCounts.third = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
				serviceAnswer.succeed(cachedCounts);
			}
		};
		if (_onComplete != null)
		{
			_onComplete(true);
		}
	}

	private ItemCounts MapParametersToStats(Dictionary<string, Hashtable> recievedStatsData)
	{
		ItemCounts result = new ItemCounts();
		// If the top-level key is missing, the result stays at its default values, and those
		// defaults are then cached as levelMin and the other fields.
		if (recievedStatsData.ContainsKey(ResourceStrings.Lookup(-700086024)))
		{
			result.first = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
			result.second = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
			result.third = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
		}
		return result;
	}
}
