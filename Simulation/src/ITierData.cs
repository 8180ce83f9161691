/*
 * Delivers tier tables and fusion shield tier data to registered callbacks.
 */
using System;
using System.Collections.Generic;

public interface ITierData
{
	void RegisterOnTierDataLoaded(Action<List<float>, List<uint>, List<string>> p0);

	void RegisterOnFusionShieldTierDataLoaded(Action<List<uint>> p0);
}
