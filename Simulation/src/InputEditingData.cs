/*
 * Keeps one float for each EditingInputAxis, looked up by casting the enum to int.
 */
using System;

public sealed class InputEditingData
{
	/// <summary>
	/// Its length equals the number of enum values, so any gap in them would overflow the index.
	/// </summary>
	public float[] data = new float[Enum.GetValues(typeof(EditingInputAxis)).Length];

	public void Reset()
	{
		Array.Clear(data, 0, data.Length);
	}

	public void Set(EditingInputAxis type, float value)
	{
		data[(int)type] = value;
	}

	public float this[EditingInputAxis type]
	{
		get
		{
			return data[(int)type];
		}
		set
		{
			data[(int)type] = value;
		}
	}
}
