/*
 * Stores one float per CharacterInputAxis, indexed by the enum's integer value.
 */
using System;

public sealed class InputCharacterData
{
	/// <summary>
	/// Sized from the enum count, so the values must run from 0 to count-1 without gaps.
	/// </summary>
	public float[] data = new float[Enum.GetValues(typeof(CharacterInputAxis)).Length];

	public void Reset()
	{
		Array.Clear(data, 0, data.Length);
	}

	public void Set(CharacterInputAxis type, float value)
	{
		data[(int)type] = value;
	}

	public float this[CharacterInputAxis type]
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
