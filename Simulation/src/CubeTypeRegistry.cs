/*
 * Holds cube type info received from a service, split into usable and unusable types. GetRequest
 * builds the request, and its answer is applied only once the cube catalog reports ready. The
 * payload then becomes _catalog, and unusable entries are moved out of it into _filteredCatalog.
 * Lookups and category queries read _catalog, while GetCubeTypeOrDefault reads only the entries
 * that were moved out.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class CubeTypeRegistry : ICubeTypeCatalog
{
	Dictionary<CubeTypeID, CubeInfo>	_catalog 				= new Dictionary<CubeTypeID, CubeInfo>();

	Dictionary<CubeTypeID, CubeInfo>	_filteredCatalog		= new Dictionary<CubeTypeID, CubeInfo>();

	[Inject] public IServiceRequestFactory RequestFactory { private get; set; }
	[Inject] public ICubeCatalog           CubeCatalog    { private get; set; }
	[Inject] public NameCatalog            NameCatalog    { private get; set; }
	[Inject] public IPlayerLevel           PlayerLevel    { private get; set; }

	public IServiceRequest GetRequest()
	{
		var rq = RequestFactory.Create<ICubeTypesRequest>().SetAnswer(new ServiceAnswer<Dictionary<CubeTypeID, CubeInfo>>(CubeCataloguesReceived, CubeCatalogueRequestFailed));
		return rq;
	}

	public CubeInfo GetCubeType(CubeTypeID cubeType)
	{
		if (_catalog.ContainsKey(cubeType))
		{
			return _catalog[cubeType];
		}
		
		return null;
	}

	public CubeInfo GetCubeTypeOrDefault(CubeTypeID cubeType)
	{
		if (_filteredCatalog.ContainsKey(cubeType))
		{
			return _filteredCatalog[cubeType];
		}
		
		return null;
	}

	public List<CubeInfo> GetAllCubeTypes()
	{
		// Returns a new list, so callers can change it without changing the catalog.
		return new List<CubeInfo>(_catalog.Values);
	}

	public List<CubeInfo> GetCubeTypesByCategory(CubeCategory category)
	{
		List<CubeInfo> typesInCategory = new List<CubeInfo>();
		foreach (KeyValuePair<CubeTypeID, CubeInfo> cubeTypeKVP in _catalog)
		{
			CubeTypeData cubeTypeData = CubeCatalog.CubeTypeDataOf(cubeTypeKVP.Key);

			// Types with no cube type data are left out of every category.
			if (cubeTypeData != null && cubeTypeData.cubeData.category == category)
			{
				typesInCategory.Add(_catalog[cubeTypeKVP.Key]);
			}
		}
		return typesInCategory;
	}

	void CubeCataloguesReceived(Dictionary<CubeTypeID, CubeInfo> cataloguePayload)
	{
		CubeCatalog.RunWhenCubeCatalogReady
		(
			delegate
			{
				_catalog			= cataloguePayload;
				FilterUnusableCubes();
			}
		);
	}

	void CubeCatalogueRequestFailed(ServiceBehaviour errorCode)
	{
		ErrorWindow.ShowStandardErrorWindow(errorCode);
	}

	void FilterUnusableCubes()
	{
		// Rebuilt on each answer, so entries from an earlier payload do not remain.
		_filteredCatalog = new Dictionary<CubeTypeID, CubeInfo>();

		CubeTypeData cubeTypeData = null;
		List<CubeTypeID> unusableCubes = new List<CubeTypeID>();
		foreach (var cubeType in _catalog.Values)
		{
			cubeTypeData = CubeCatalog.CubeTypeDataOf(cubeType.ID);
			// A type is unusable if its data exists but is inactive, or if it has no data and
			// NameCatalog does not list its ID. For example, an active type stays, while a type
			// with no data that is missing from NameCatalog is moved out.
			if (cubeTypeData != null)
			{
				if (cubeTypeData.active == false)
				{
					unusableCubes.Add(cubeType.ID);
				}
			}
			else
			{
				if (NameCatalog.Contains(cubeType.ID.ID) == false)
				{
					unusableCubes.Add(cubeType.ID);
				}
			}
		}

		// IDs are collected first and moved afterwards, because removing from _catalog while
		// enumerating its Values would throw.
		foreach (CubeTypeID cubeTypeID in unusableCubes)
		{
			_filteredCatalog.Add(cubeTypeID, _catalog[cubeTypeID]);
			_catalog.Remove(cubeTypeID);
		}
	}
}
