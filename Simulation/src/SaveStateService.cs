using System;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Keeps the match leader between stats reports. A report only records the leader; the next tick
/// tells the listeners when it names another player, so they hear it on the game loop. ResetData
/// forgets the leader, so the next report is news again. The battle root adds it as an engine
/// and a component too; it takes no components.
/// </summary>
internal sealed class SaveStateService : ISaveService, IEngine, IComponent, ITickable
{
	private int leaderId = -1;

	private int reportedLeaderId = -1;

	public event Action<int> LeaderChanged = delegate(int id)
	{
	};

	public event Action<int> NewLeader = delegate(int id)
	{
	};

	public void ReportLeader(int leaderId)
	{
		reportedLeaderId = leaderId;
	}

	public void ResetData()
	{
		leaderId = -1;
		reportedLeaderId = -1;
	}

	public void Tick(float deltaSec)
	{
		if (reportedLeaderId == leaderId)
		{
			return;
		}
		leaderId = reportedLeaderId;
		LeaderChanged(leaderId);
		NewLeader(leaderId);
	}

	public Type[] AcceptedComponents()
	{
		return new Type[0];
	}

	public void Add(IComponent obj)
	{
	}

	public void Remove(IComponent obj)
	{
	}
}
