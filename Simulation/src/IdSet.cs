/*
 * Keeps a set of integer ids; re-adding an existing id changes nothing.
 */
using System.Collections.Generic;

internal sealed class IdSet
{
	private HashSet<int> ids;

	public IdSet()
	{
		ids = new HashSet<int>();
	}

	public void AddId(int id)
	{
		ids.Add(id);
	}

	public bool ContainsId(int id)
	{
		return ids.Contains(id);
	}
}
