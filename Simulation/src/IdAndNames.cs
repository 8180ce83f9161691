/*
 * Pairs a uint id with a list of names. Both are set only by the constructor, and GetNames returns
 * the stored list reference itself.
 */
using System.Collections.Generic;

internal struct IdAndNames
{
	private uint id;

	private List<string> names;

	public IdAndNames(uint id, List<string> names)
		: this()
	{
		SetId(id);
		SetNames(names);
	}

	public uint GetId()
	{
		return id;
	}

	private void SetId(uint value)
	{
		id = value;
	}

	public List<string> GetNames()
	{
		return names;
	}

	private void SetNames(List<string> value)
	{
		names = value;
	}
}
