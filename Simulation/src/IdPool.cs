using System.Collections.Generic;
/// <summary>
/// Hands out integer ids from an inclusive range. Acquire and Peek return -1 when the pool is
/// empty.
/// </summary>
internal sealed class IdPool
{
	private List<int> available = new List<int>();
	private List<int> inUse = new List<int>();
	public IdPool(int first, int last)
	{
		for (int i = first; i <= last; i++)
		{
			this.available.Add(i);
		}
	}
	public int Peek()
	{
		if (this.available.Count == 0)
		{
			return -1;
		}
		return this.available[0];
	}
	public int Acquire()
	{
		if (this.available.Count == 0)
		{
			return -1;
		}
		int num = this.available[0];
		this.available.Remove(num);
		this.inUse.Add(num);
		return num;
	}
	/// <summary>
	/// Released ids go to the front, so they are reused first. Releasing an id twice puts it in the
	/// pool twice.
	/// </summary>
	public void Release(int id)
	{
		this.inUse.Remove(id);
		this.available.Insert(0, id);
	}
	public int AvailableCount()
	{
		return this.available.Count;
	}
}
