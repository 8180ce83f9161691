/*
 * Pool debug counters for objects created, reused and recycled since the last query, plus per-pool
 * info keyed by int or string.
 */
using System.Collections.Generic;

public interface IObjectPoolDebug
{
	int GetNumberOfObjectsCreatedSinceLastTime();

	int GetNumberOfObjectsReusedSinceLastTime();

	int GetNumberOfObjectsRecycledSinceLastTime();

	List<ObjectPoolDebugStructure<int>> DebugPoolInfo();

	List<ObjectPoolDebugStructure<string>> DebugNamedPoolInfo();
}
