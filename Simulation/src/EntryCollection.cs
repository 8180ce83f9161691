/*
 * Holds a public list of pending robot cost entries, which starts null.
 */
using System.Collections.Generic;

class EntryCollection
{
	public List<RobotCostInfo> PendingEntries;
}
