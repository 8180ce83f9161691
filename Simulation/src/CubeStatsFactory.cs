using System.Collections.Generic;

using ExitGames.Client.Photon;
internal static class CubeStatsFactory
{
	/// <summary>
	/// Builds one WeaponStats per entry of the server table. The first malformed entry aborts the
	/// whole conversion, so no partial dictionary is ever returned.
	/// </summary>
	public static Dictionary<CubeTypeID, WeaponStats> ConvertStatsTable(Dictionary<string, Hashtable> table)
	{
		Dictionary<CubeTypeID, WeaponStats> result = new Dictionary<CubeTypeID, WeaponStats>();
		foreach (KeyValuePair<string, Hashtable> entry in table)
		{
			// Table keys are hex strings, so "1A" becomes 26. A key that is not valid hex throws,
			// and so does a duplicate id after parsing, because Add refuses repeats.
			uint cubeId = System.Convert.ToUInt32(entry.Key, 16);
			Hashtable properties = entry.Value;
			WeaponStats stats = CreateWeaponStats(cubeId, properties);
			result.Add((CubeTypeID)cubeId, stats);
		}
		return result;
	}

	/// <summary>
	/// Every property is optional. A missing key keeps the default set just above its read, so a
	/// sparse table still yields complete stats.
	/// </summary>
	private static WeaponStats CreateWeaponStats(uint id, Hashtable itemProperties)
	{
		double doubleStat = 0.0;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085191)))
		{
			// The value is read as a double but narrowed through float before it is stored, so it
			// carries only float precision.
			doubleStat = (float)System.Convert.ToDouble(itemProperties[ResourceStrings.Lookup(-700085191)]);
		}
		uint firstUintStat = 0u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085225)))
		{
			firstUintStat = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700085225)]);
		}
		float floatStat = 0f;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085241)))
		{
			floatStat = (float)System.Convert.ToDouble(itemProperties[ResourceStrings.Lookup(-700085241)]);
		}
		int firstIntStat = 0;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085134)))
		{
			firstIntStat = System.Convert.ToInt32(itemProperties[ResourceStrings.Lookup(-700085134)]);
		}
		bool firstFlag = false;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085145)))
		{
			firstFlag = System.Convert.ToBoolean(itemProperties[ResourceStrings.Lookup(-700085145)]);
		}
		int secondIntStat = 0;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085168)))
		{
			secondIntStat = System.Convert.ToInt32(itemProperties[ResourceStrings.Lookup(-700085168)]);
		}
		bool secondFlag = false;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700085182)))
		{
			secondFlag = System.Convert.ToBoolean(itemProperties[ResourceStrings.Lookup(-700085182)]);
		}
		uint categoryId = 0u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084814)))
		{
			categoryId = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700084814)]);
		}
		// Unknown category numbers are cast without any check, so the enum can hold a value that
		// has no named member.
		WeaponCategory category = (WeaponCategory)(int)categoryId;
		// The default is 63, which has the low six bits set, rather than zero. A missing entry
		// therefore leaves those bits on instead of clearing them.
		uint mask = 63u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084817)))
		{
			mask = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700084817)]);
		}
		uint secondUintStat = 0u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084840)))
		{
			secondUintStat = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700084840)]);
		}
		// The multipliers default to 1 so that a missing entry leaves whatever they scale
		// unchanged.
		float firstMultiplier = 1f;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084748)))
		{
			firstMultiplier = System.Convert.ToSingle(itemProperties[ResourceStrings.Lookup(-700084748)]);
		}
		float secondMultiplier = 1f;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084761)))
		{
			secondMultiplier = System.Convert.ToSingle(itemProperties[ResourceStrings.Lookup(-700084761)]);
		}
		float thirdMultiplier = 1f;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084779)))
		{
			thirdMultiplier = System.Convert.ToSingle(itemProperties[ResourceStrings.Lookup(-700084779)]);
		}
		bool thirdFlag = false;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084787)))
		{
			thirdFlag = System.Convert.ToBoolean(itemProperties[ResourceStrings.Lookup(-700084787)]);
		}
		bool fourthFlag = false;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084956)))
		{
			fourthFlag = System.Convert.ToBoolean(itemProperties[ResourceStrings.Lookup(-700084956)]);
		}
		bool fifthFlag = false;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084970)))
		{
			fifthFlag = System.Convert.ToBoolean(itemProperties[ResourceStrings.Lookup(-700084970)]);
		}
		uint thirdUintStat = 0u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700066289)))
		{
			thirdUintStat = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700066289)]);
		}
		Dictionary<string, object> extraData = null;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084991)))
		{
			// The "as" cast gives null when the value is not a Dictionary<string, object>, so
			// consumers must handle null here.
			extraData = (itemProperties[ResourceStrings.Lookup(-700084991)] as Dictionary<string, object>);
		}
		string text = string.Empty;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084868)))
		{
			// Present but non-string values become null, not string.Empty.
			text = (itemProperties[ResourceStrings.Lookup(-700084868)] as string);
		}
		uint sizeId = 0u;
		if (itemProperties.ContainsKey(ResourceStrings.Lookup(-700084886)))
		{
			sizeId = System.Convert.ToUInt32(itemProperties[ResourceStrings.Lookup(-700084886)]);
		}
		WeaponSize size = (WeaponSize)(int)sizeId;
		return new WeaponStats(doubleStat, firstUintStat, floatStat, firstIntStat, secondIntStat, category, mask, firstFlag, secondFlag, secondUintStat, firstMultiplier, secondMultiplier, thirdMultiplier, thirdFlag, fourthFlag, thirdUintStat, extraData, text, fifthFlag, size);
	}
}
