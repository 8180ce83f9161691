/*
 * Returns a Balance for each cube, checks depot membership and exposes a sell scale.
 */
using System;

public interface ICubeDepotData
{
	Balance GetDepotData(CubeTypeID p0);

	bool IsCubeInDepot(CubeTypeID p0, bool p1 = false);

	Action RunWhenCatalogLoaded { set; }

	float sellScale { get; }
}
