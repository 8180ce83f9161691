/*
 * Loads a dictionary of VersionedName2 entries by ID from a service as soon as dependencies are
 * injected, then answers lookups from it. Callbacks passed to WhenLoaded before the load finishes
 * are queued on a delegate and run once the answer arrives. Callbacks passed later run
 * immediately.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class NameCatalog : IDependencyAware
{
	bool _allExclusiveItemsLoaded;
	Action _onUserItemsLoadedAction;
	Dictionary<uint, VersionedName2> _restrictedItemsDetail = new Dictionary<uint, VersionedName2>();

	List<uint> _timedItemsID = null;

	[Inject] public IServiceRequestFactory RequestFactory { private get; set; }

	private static readonly Action s_noop = () => {};

	public NameCatalog()
	{
		// Starting from a no-op means the queued delegate can always be invoked, even when nothing
		// was added.
		_onUserItemsLoadedAction = s_noop;
		_restrictedItemsDetail = new Dictionary<uint, VersionedName2>();
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		IInventoryAnswer rq = RequestFactory.Create<IInventoryAnswer>();
		rq.SetAnswer(new ServiceAnswer<Dictionary<uint, VersionedName2>>
						(
							(limitedItemDetail) => 
							{
								_restrictedItemsDetail = limitedItemDetail;

								_timedItemsID = new List<uint>(_restrictedItemsDetail.Keys);
								_allExclusiveItemsLoaded = true;
								_onUserItemsLoadedAction();

								// Replaced after the invoke, so the queued callbacks are released
								// and cannot run a second time.
								_onUserItemsLoadedAction = () => {};
							},
							(behaviour) =>
							{
								// On failure the loaded flag stays false, so queued callbacks
								// never run and GetKeys keeps returning null.
								ErrorWindow.ShowStandardErrorWindow(behaviour);
							}
						)
					);

		rq.Execute();
	}

	public List<uint> GetKeys()
	{
		return _timedItemsID;
	}

	public void WhenLoaded(Action onCubeCatalogReady)
	{
		if (_allExclusiveItemsLoaded)
		{
			onCubeCatalogReady();
		}
		else
		{
			_onUserItemsLoadedAction += onCubeCatalogReady;
		}
	}

	public  bool Contains(uint cubeType)
	{
		return _restrictedItemsDetail.ContainsKey(cubeType);
	}

	public uint GetNumericId(uint cubeType)
	{
		// Throws KeyNotFoundException for an ID that was not loaded. Find returns null in that
		// case instead.
		return _restrictedItemsDetail[cubeType].Version;
	}

	public void GetNames(uint cubeType, out string name, out string checksum)
	{
		VersionedName2 item = _restrictedItemsDetail[cubeType];
		name = LocalizationService.GetInstance().Localize(item.Name + ResourceStrings.Lookup(-700167687));
		checksum = item.Checksum;
	}

	internal VersionedName2 Find(uint cubeType)
	{
		if (_restrictedItemsDetail.ContainsKey(cubeType))
		{
			return _restrictedItemsDetail[cubeType];
		}
		return null;
	}
}
