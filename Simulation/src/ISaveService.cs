using System;

/// <summary>
/// The Pit's match leader as the player stats report it: listeners hear each new leader's id.
/// </summary>
internal interface ISaveService
{
	event Action<int> LeaderChanged;

	event Action<int> NewLeader;

	/// <summary>
	/// Reports the player id the latest stats name as leader.
	/// </summary>
	void ReportLeader(int leaderId);
}
