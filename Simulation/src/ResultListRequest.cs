using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the per-entry multiplier, cost, name and unlock table once, then serves later calls from
/// CachedGameData.
/// </summary>
internal sealed class ResultListRequest : ServerRequest, IAnswerOnComplete<PackedDataTable>, IRequestTask, IServiceRequest, IAbstractTask, ITask
{
	event Action<bool> _onComplete;

	public ResultListRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086181), 3)
	{
	}

	public bool isDone { get; private set; }

	public float progress { get; private set; }

	public IServiceRequest SetAnswer(IServiceAnswer<PackedDataTable> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		_onComplete += action;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 7;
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
		// The multipliers list marks the cache as filled; the other three lists are assumed to be
		// set with it.
		if (CachedGameData.multipliers != null)
		{
			IServiceAnswer<PackedDataTable> answer = serviceAnswer as IServiceAnswer<PackedDataTable>;

			isDone = true;
			progress = 1f;

			if (answer != null && answer.succeed != null)
			{
				// The cached path answers at once, while the network path defers the answer
				// through onCompleted.
				answer.succeed(new PackedDataTable(CachedGameData.multipliers, CachedGameData.costs, CachedGameData.names, CachedGameData.unlockedIds));
			}

			if (_onComplete != null)
			{
				_onComplete(true);
			}
		}
		else
		{
			base.Execute();
		}
	}

	public void ClearRoomSelection()
	{
		CachedGameData.levelUps = null;
	}

	protected override void HandleResponse(OperationResponse response)
	{
		IServiceAnswer<PackedDataTable> answer = serviceAnswer as IServiceAnswer<PackedDataTable>;

		List<float> multipliers = new List<float>();
		List<uint> costs = new List<uint>();
		List<string> names = new List<string>();
		List<uint> unlockedIds = new List<uint>();

		// Keys are numeric strings; sorting them numerically keeps every list in entry order, so
		// "10" follows "9".
		SortedDictionary<string, Hashtable> entries = new SortedDictionary<string, Hashtable>(
			(Dictionary<string, Hashtable>)response.Parameters[1], new NumericStringComparer());

		foreach (KeyValuePair<string, Hashtable> pair in entries)
		{
			Hashtable entry = pair.Value;

			// Missing fields default to 0 or empty so that all four lists stay the same length and
			// index-aligned.
			float multiplier = 0f;
			if (entry.ContainsKey(ResourceStrings.Lookup(-700085550)))
			{
				multiplier = (float)Convert.ToDouble(entry[ResourceStrings.Lookup(-700085550)]);
			}

			uint cost = 0u;
			if (entry.ContainsKey(ResourceStrings.Lookup(-700085556)))
			{
				cost = Convert.ToUInt32(entry[ResourceStrings.Lookup(-700085556)]);
			}

			string name = string.Empty;
			if (entry.ContainsKey(ResourceStrings.Lookup(-700085711)))
			{
				name = Convert.ToString(entry[ResourceStrings.Lookup(-700085711)]);
			}

			uint unlockedId = 0u;
			if (entry.ContainsKey(ResourceStrings.Lookup(-700085726)))
			{
				unlockedId = Convert.ToUInt32(entry[ResourceStrings.Lookup(-700085726)]);
			}

			multipliers.Add(multiplier);
			costs.Add(cost);
			names.Add(name);
			unlockedIds.Add(unlockedId);
		}

		// Overwrites the cache, so later Execute calls skip the server.
		CachedGameData.multipliers = multipliers;
		CachedGameData.costs = costs;
		CachedGameData.names = names;
		CachedGameData.unlockedIds = unlockedIds;

		isDone = true;
		progress = 1f;

		onCompleted = () =>
		{
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(new PackedDataTable(CachedGameData.multipliers, CachedGameData.costs, CachedGameData.names, CachedGameData.unlockedIds));
			}
		};

		if (_onComplete != null)
		{
			_onComplete(true);
		}
	}

	sealed class NumericStringComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			// Throws on a non-numeric key. Subtraction can overflow for values far apart.
			int left = Convert.ToInt32(x);
			int right = Convert.ToInt32(y);
			return left - right;
		}
	}
}
