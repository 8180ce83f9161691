using System;

/// <summary>
/// Keeps the match leader between stats reports; a report naming another player tells the
/// listeners. ResetData forgets the leader, so the next report is news again.
/// </summary>
internal sealed class SaveStateService : ISaveService
{
	private int leaderId = -1;

	public event Action<int> LeaderChanged = delegate(int id)
	{
	};

	public event Action<int> sss = delegate(int id)
	{
	};

	public void ssu(int leaderId)
	{
		if (leaderId == this.leaderId)
		{
			return;
		}
		this.leaderId = leaderId;
		LeaderChanged(leaderId);
		sss(leaderId);
	}

	public void ResetData()
	{
		leaderId = -1;
	}
}
