/*
 * Unlocked nodes, cubes and special items, loaded through a service request, with events for load
 * and unlock.
 */
using System;
using Svelto.ServiceLayer;

public interface IUnlockedItemsData
{
	event Action<uint[]> onNodesUnlocked;

	event Action onUnlockedItemsLoaded;

	void UnlockNodes(uint[] p0);

	IServiceRequest CreateLoadDataServiceRequest();

	bool IsCubeUnlocked(CubeTypeID p0);

	bool IsSpecialItemUnlocked(uint p0);

	void Refresh(Action p0);
}
