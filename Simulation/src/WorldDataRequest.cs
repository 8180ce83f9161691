/*
 * Requests one page of machine listings using the filters in an injected MachineRequestData and
 * turns the reply into an EntryCollection of RobotCostInfo items. Inject must run before
 * BuildRequest, which writes the filter fields by position. ProcessResponse parses the reply and
 * stores a successAction that completes the task and passes the collection to the answer from
 * SetAnswer.
 */
using System;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using PlayerEvriVex;

internal sealed class WorldDataRequest : MessageServiceRequest, IAnswerOnComplete<EntryCollection>, IServiceRequest<MachineRequestData>, MachineServiceRequest, IServiceRequest, IAbstractTask, ITask
{
	private MachineRequestData requestData;

	private event System.Action<bool> onComplete;

	private bool m_isDone;

	private float m_progress;

	public WorldDataRequest() : base(ResourceStrings.Lookup(-700082153), ResourceStrings.Lookup(-700081612))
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

	public IAbstractTask OnComplete(System.Action<bool> action)
	{
		this.onComplete = (System.Action<bool>)Delegate.Combine(this.onComplete, action);
		return this;
	}

	public void Inject(MachineRequestData data)
	{
		// A new MachineRequestData is built from the argument instead of keeping the caller's
		// instance.
		this.requestData = new MachineRequestData(data);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<EntryCollection> answer)
	{
		this.failureAnswer = answer;
		return this;
	}

	protected override Message BuildRequest()
	{
		// Fourteen values are written in a fixed order, with enums sent as ints. Moving any line
		// changes the position each value occupies in the message.
		Message result = Message.Create(ResourceStrings.Lookup(-700081645));
		result.Add(this.requestData.pageNumber);
		result.Add(this.requestData.pageSize);
		result.Add(this.requestData.filterByTypeIndex);
		result.Add(this.requestData.filterByWeaponIndex);
		result.Add((int)this.requestData.sortBy);
		result.Add(this.requestData.filterByRatingIndex);
		result.Add(this.requestData.filterByTierIndex);
		result.Add(this.requestData.includeUnavailable);
		result.Add((int)this.requestData.searchField);
		result.Add((int)this.requestData.searchMode);
		result.Add(this.requestData.onlyFavourites);
		result.Add(this.requestData.includeOwned);
		result.Add(this.requestData.onlyCompatible);
		result.Add(this.requestData.filterText);
		return result;
	}

	protected override void ProcessResponse(Message message)
	{
		EntryCollection result = new EntryCollection();
		uint startIndex = 0u;
		System.Collections.Generic.List<RobotCostInfo> list = new System.Collections.Generic.List<RobotCostInfo>();
		// The reply starts with a record count. Each ItemRecord2 takes startIndex by ref, so with
		// a count of 2 the first record starts at index 1 and the second begins where the first
		// stopped. A count of 0 or less gives an empty list.
		int int2 = message.GetInt(startIndex++);
		for (int i = 0; i < int2; i++)
		{
			ItemRecord2 record = new ItemRecord2(message, ref startIndex);
			RobotCostInfo item = new RobotCostInfo(record);
			list.Add(item);
		}
		result.PendingEntries = list;
		this.successAction = new System.Action(() =>
		{
			IServiceAnswer<EntryCollection> serviceAnswer = this.failureAnswer as IServiceAnswer<EntryCollection>;
			this.isDone = true;
			this.progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(result);
			}
			if (this.onComplete != null)
			{
				this.onComplete(true);
			}
		});
	}
}
