/*
 * Holds two injected controllers and an exception type. WeaponOrderController keeps the robot's
 * weapon order: it is loaded from a garage-slot service request when the cube loader reports a
 * slot, grows when weapon cubes are added, loses a subcategory once no cubes of it remain, and is
 * rebuilt from the reorder buttons and then saved. CubeMeshBatcher collects batchable cubes into
 * chunk meshes: single batched cubes accumulate until 300 trigger a rebuild, and full rebuilds
 * reset all previous chunk objects first. Colour and destroy changes queued from outside are
 * flushed once per frame by a coroutine started at injection. Listeners registered after injection
 * are removed again on framework destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UnityEngine;

using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.IoC;
using Svelto.Tasks;

using Mothership;

internal sealed class WeaponOrderController : IDependencyAware, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Assigned only in the answer to LoadWeaponOrder's request; the cube and reorder handlers
	/// dereference it, so they rely on that answer having arrived.
	/// </summary>
	WeaponOrder weaponOrder;

	WeaponReorderScreen _weaponReorderEvents;

	ICubeWorldInteractions _frameworkEvents;

	IServiceRequestFactory _serviceRequests;

	CubeLoader _weaponSelectionEvents;

	RobotValidationController _reorderResultEvents;

	WeaponCountTracker _weaponUsageQuery;

	[Inject]
	internal WeaponReorderScreen WeaponReorderEvents
	{
		private get
		{
			return _weaponReorderEvents;
		}
		set
		{
			_weaponReorderEvents = value;
		}
	}

	[Inject]
	internal ICubeWorldInteractions FrameworkEvents
	{
		private get
		{
			return _frameworkEvents;
		}
		set
		{
			_frameworkEvents = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return _serviceRequests;
		}
		set
		{
			_serviceRequests = value;
		}
	}

	[Inject]
	internal CubeLoader WeaponSelectionEvents
	{
		private get
		{
			return _weaponSelectionEvents;
		}
		set
		{
			_weaponSelectionEvents = value;
		}
	}

	[Inject]
	internal RobotValidationController ReorderResultEvents
	{
		private get
		{
			return _reorderResultEvents;
		}
		set
		{
			_reorderResultEvents = value;
		}
	}

	[Inject]
	internal WeaponCountTracker WeaponUsageQuery
	{
		private get
		{
			return _weaponUsageQuery;
		}
		set
		{
			_weaponUsageQuery = value;
		}
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		WeaponSelectionEvents.AddCubeListener(LoadWeaponOrder);
		WeaponReorderEvents.AddButtonsListener(On35CubesSlotsReorder);
		// Subcategories of NotAWeapon coming from the reorder screen are not forwarded to the cube
		// world.
		WeaponReorderEvents.AddSubCategoryListener(delegate (WeaponSubCategory weaponSubCategory) {
			if (weaponSubCategory.weaponCategory != WeaponCategory.NotAWeapon) {
				FrameworkEvents.SetWeaponCategory(weaponSubCategory);
			}
		});
		FrameworkEvents.AddEntityAddedListener(OnCubeAdded);
		FrameworkEvents.AddEntityRemovedListener(OnCubeRemoved);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		WeaponSelectionEvents.RemoveCubeListener(LoadWeaponOrder);
		WeaponReorderEvents.RemoveButtonsListener(On35CubesSlotsReorder);
		FrameworkEvents.RemoveEntityAddedListener(OnCubeAdded);
		FrameworkEvents.RemoveEntityRemovedListener(OnCubeRemoved);
	}

	public WeaponOrder GetWeaponOrder()
	{
		return weaponOrder;
	}

	void LoadWeaponOrder(uint garageSlot)
	{
		// Requests the snapshot for the given garage slot; weaponOrder is replaced when the answer
		// callback runs, and a failure opens the standard error window.
		IServiceRequest serviceRequest = ServiceRequests.Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(garageSlot, true)).SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(delegate (GarageSlotSnapshot response) {
			weaponOrder = response.weaponOrder;
		}, OnRequestFailed));
		serviceRequest.Execute();
	}

	void OnRequestFailed(ServiceBehaviour serviceBehaviour)
	{
		ErrorWindow.ShowStandardErrorWindow(serviceBehaviour);
	}

	void OnCubeAdded(Cube cube)
	{
		PersistentCubeData persistentCubeData = cube.GetPersistentCubeData();
		WeaponSubCategory weaponSubCategory = persistentCubeData.weaponSubCategory;
		if (weaponSubCategory.weaponCategory == WeaponCategory.NotAWeapon) {
			return;
		}
		// The reorder screen is asked to show a subcategory only when the order did not already
		// contain it; Add is called in both cases.
		if (!weaponOrder.Contains(weaponSubCategory)) {
			WeaponReorderEvents.ShowSubCategory(weaponSubCategory);
		}
		weaponOrder.Add(weaponSubCategory);
	}

	void OnCubeRemoved(Cube cube)
	{
		PersistentCubeData persistentCubeData = cube.GetPersistentCubeData();
		if (persistentCubeData.weaponCategory == WeaponCategory.NotAWeapon) {
			return;
		}
		WeaponSubCategory weaponSubCategory2 = persistentCubeData.weaponSubCategory;
		// The subcategory leaves the order only when GetWeaponCount returns 0, so removing one
		// cube while others of the same subcategory are still counted keeps it.
		uint num = WeaponUsageQuery.GetWeaponCount(weaponSubCategory2);
		if (num == 0) {
			weaponOrder.Remove(weaponSubCategory2);
		}
	}

	void On35CubesSlotsReorder(WeaponReorderButton[] weaponReorderButtons)
	{
		// The order is rebuilt in button array order, skipping EMPTY buttons; for example, buttons
		// [A, EMPTY, B] give the order A, B. The robot is then saved.
		weaponOrder.Clear();
		for (int i = 0; i < weaponReorderButtons.Length; i++) {
			WeaponReorderButton weaponReorderButton = weaponReorderButtons[i];
			WeaponSubCategory weaponSubCategory = weaponReorderButton.weaponSubCategory;
			if (weaponReorderButton.buttonState != WeaponReorderButton.ButtonState.EMPTY) {
				weaponOrder.Add(weaponSubCategory);
			}
		}
		ReorderResultEvents.SaveRobotAndNotify(null);
	}
}

internal sealed class CubeMeshBatcher : IDependencyAware, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	/// <summary>
	/// False after ResetBatches and true after a full rebuild; CanBatch refuses every cube while it
	/// is false.
	/// </summary>
	bool _isFetched;

	GameObject _updaterGO;

	ChunkMeshUpdater _chunkMeshUpdater;

	/// <summary>
	/// Cubes batched since the last 300-cube rebuild, still waiting to be built into a chunk mesh.
	/// </summary>
	HashSet<Cube> allChunkedCubes = new HashSet<Cube>();

	/// <summary>
	/// Filled by the unbatch and queue methods below and drained once per frame by ProcessUpdates.
	/// </summary>
	FasterList<Cube> _remoteDestroyedCubes = new FasterList<Cube>();

	FasterList<Cube> _remoteExteriorCubesToUpdate = new FasterList<Cube>();

	FasterList<Cube> _remoteInteriorCubesToUpdate = new FasterList<Cube>();

	ColorPaletteData _colorPaletteData;

	/// <summary>
	/// Keeps a failed palette request until OnFrameworkInitialized reports it and clears it.
	/// </summary>
	ServiceBehaviour _models35cubesOrderServiceBehaviour;

	/// <summary>
	/// Starts as an empty delegate, so it can be invoked without a null check.
	/// </summary>
	System.Action onChunkedCubeBuildChange = delegate
	{
	};

	IWorldGrid _textureSource;

	ICubeWorldInteractions _frameworkEvents;

	NodeShiftController _paletteService;

	IServiceRequestFactory _serviceRequests;

	[Inject]
	internal IWorldGrid TextureSource
	{
		private get
		{
			return _textureSource;
		}
		set
		{
			_textureSource = value;
		}
	}

	[Inject]
	internal ICubeWorldInteractions FrameworkEvents
	{
		private get
		{
			return _frameworkEvents;
		}
		set
		{
			_frameworkEvents = value;
		}
	}

	[Inject]
	internal NodeShiftController PaletteService
	{
		private get
		{
			return _paletteService;
		}
		set
		{
			_paletteService = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return _serviceRequests;
		}
		set
		{
			_serviceRequests = value;
		}
	}

	/// <summary>
	/// Synchronized locks the instance, so concurrent listener adds and removes don't lose each
	/// other's changes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFlushListener(System.Action action)
	{
		onChunkedCubeBuildChange += action;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFlushListener(System.Action action)
	{
		onChunkedCubeBuildChange -= action;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		// Every chunk mesh object is parented under this Updater object, which is how ResetBatches
		// finds them to destroy.
		_updaterGO = new GameObject("Updater");
		_updaterGO.transform.parent = CubeLayoutHost.Instance().GetLayoutTransform();
		_chunkMeshUpdater = _updaterGO.AddComponent<ChunkMeshUpdater>();
		FrameworkEvents.AddStartListener(ResetBatches);
		// The coroutine starts here and loops for the lifetime of the task runner; the palette
		// answer fills _colorPaletteData, which the later rebuild calls pass on.
		TaskRunner.Instance.Run(ProcessUpdates(), true);
		ColorPaletteRequest2 colorPaletteRequest = ServiceRequests.Create<ColorPaletteRequest2>();
		colorPaletteRequest.SetAnswer(new ServiceAnswer<ColorPaletteData>(delegate (ColorPaletteData response) {
			_colorPaletteData = response;
		}, delegate (ServiceBehaviour serviceBehaviour) {
			_models35cubesOrderServiceBehaviour = serviceBehaviour;
		}));
		colorPaletteRequest.Execute();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Reports the palette failure once: the thrown exception if there is one, otherwise a
		// generic null-response exception, followed by the error window.
		if (_models35cubesOrderServiceBehaviour != null) {
			if (_models35cubesOrderServiceBehaviour.exceptionThrown != null) {
				Debug.LogException(_models35cubesOrderServiceBehaviour.exceptionThrown);
			}
			else {
				Debug.LogException(new Exception("Models3.5 weaponOrder unable to be found, it returned a null response"));
			}
			ErrorWindow.ShowStandardErrorWindow(_models35cubesOrderServiceBehaviour);
			_models35cubesOrderServiceBehaviour = null;
		}
	}

	public void OnFrameworkDestroyed()
	{
		FrameworkEvents.RemoveStartListener(ResetBatches);
	}

	internal void OnCubeUnbatched(Cube cube)
	{
		// A cube still waiting in allChunkedCubes is only dropped from that set. A batchable cube
		// that is not waiting is treated as already built into a chunk and destroyed there.
		if (cube.GetPersistentCubeData().isBatchable && !allChunkedCubes.Remove(cube)) {
			DestroyInChunks(cube);
		}
	}

	internal void OnCubesUnbatched(IList<Cube> cubes)
	{
		// Unlike the single-cube overload, destroyed cubes here are only queued and are applied by
		// ProcessUpdates on the next frame.
		FasterList<Cube> cubesToDestroy = new FasterList<Cube>();
		for (int i = 0; i < cubes.Count; i++) {
			Cube cube = cubes[i];
			if (cube.GetPersistentCubeData().isBatchable && !allChunkedCubes.Remove(cube)) {
				cubesToDestroy.Add(cube);
			}
		}
		if (cubesToDestroy.Count > 0) {
			DestroyInChunks(cubesToDestroy);
		}
	}

	internal void OnCubeBatched(Cube cube)
	{
		if (!cube.GetPersistentCubeData().isBatchable) {
			return;
		}
		allChunkedCubes.Add(cube);
		// At 300 pending cubes all of them are built at once. The 299th cube only waits; the 300th
		// calls the flush listeners, rebuilds with all 300 and empties the set.
		if (allChunkedCubes.Count >= 300) {
			FasterList<RobotShopEntryBinding> listToBeUpdated = new FasterList<RobotShopEntryBinding>();
			ChunkMeshData_DataNoColor(TextureSource, allChunkedCubes, listToBeUpdated);
			onChunkedCubeBuildChange();
			ChunkMeshBuilder.RebuildChunkMesh(_colorPaletteData, _updaterGO, _chunkMeshUpdater, listToBeUpdated, TargetType.Player);
			allChunkedCubes.Clear();
		}
	}

	public void ResetBatches()
	{
		// Clears the flag and the builder caches, destroys every child of the Updater object and
		// drops pending cubes, so a rebuild starts from nothing.
		_isFetched = false;
		ChunkMeshBuilder.ClearCaches();
		foreach (Transform item in _updaterGO.transform) {
			UnityEngine.Object.Destroy(item.gameObject);
		}
		allChunkedCubes.Clear();
	}

	internal void RebuildBatchesFromObjects(FasterList<Cube> cubes, FasterList<GameObject> cubeGameObjs)
	{
		ResetBatches();
		FasterList<RobotShopEntryBinding> listToBeUpdated = new FasterList<RobotShopEntryBinding>();
		// cubes and cubeGameObjs are parallel lists, and entry i of each must describe the same
		// cube. Unlike RebuildAllBatches, this path doesn't call the flush listeners.
		ChunkMeshData_DataNoColor(cubes, cubeGameObjs, listToBeUpdated);
		if (listToBeUpdated.Count > 0) {
			ChunkMeshBuilder.RebuildChunkMesh(_colorPaletteData, _updaterGO, _chunkMeshUpdater, listToBeUpdated, TargetType.Player);
		}
		_isFetched = true;
	}

	public void RebuildAllBatches()
	{
		ResetBatches();
		FasterList<RobotShopEntryBinding> listToBeUpdated = new FasterList<RobotShopEntryBinding>();
		// Rebuilds from the grid's dirty entities; listeners are notified only when at least one
		// binding was produced.
		ChunkMeshData_DataNoColor(TextureSource, TextureSource.GetDirtyEntities(), listToBeUpdated);
		if (listToBeUpdated.Count > 0) {
			onChunkedCubeBuildChange();
			ChunkMeshBuilder.RebuildChunkMesh(_colorPaletteData, _updaterGO, _chunkMeshUpdater, listToBeUpdated, TargetType.Player);
		}
		_isFetched = true;
	}

	void ChunkMeshData_DataNoColor(FasterList<Cube> cubes, FasterList<GameObject> cubeGameObjs, FasterList<RobotShopEntryBinding> listToBeUpdated)
	{
		for (int i = 0; i < cubes.Count; i++) {
			Cube cube = cubes[i];
			if (cube.GetPersistentCubeData().isBatchable) {
				// The index advances even for skipped non-batchable cubes, which keeps the pairing
				// with cubeGameObjs intact.
				GameObject gameObject = cubeGameObjs[i];
				gameObject.GetComponent<CubeColorUpdater>().Reset();
				listToBeUpdated.Add(new RobotShopEntryBinding(gameObject.transform, cube));
			}
		}
	}

	void ChunkMeshData_DataNoColor(IWorldGrid grid, HashSet<Cube> cubes, FasterList<RobotShopEntryBinding> listToBeUpdated)
	{
		HashSet<Cube>.Enumerator enumerator = cubes.GetEnumerator();
		while (enumerator.MoveNext()) {
			Cube current = enumerator.Current;
			// The per-cube try/catch lets one failing chunk lookup be logged locally and remotely
			// while the remaining cubes are still processed.
			try {
				if (!current.GetPersistentCubeData().isBatchable)
					continue;
				GameObject gameObject = grid.GetChunkObject(current.gridPosition);
				gameObject.GetComponent<CubeColorUpdater>().Reset();
				listToBeUpdated.Add(new RobotShopEntryBinding(gameObject.transform, current));
			}
			catch (Exception ex) {
				Utility.Console.Log("ID: " + current.gridPosition + " Chunk Mesh Failed: " + ex.Message);
				RemoteLogger.LogErrorWithDefaults("GENERICErrorBuild", current.gridPosition + " Chunk Mesh Failed: " + ex.Message, null, null);
			}
		}
	}

	public bool CanBatch(Cube cube)
	{
		bool flag = true;
		// Batchable, not already pending, and only after a full rebuild has set _isFetched.
		return cube.GetPersistentCubeData().isBatchable && !allChunkedCubes.Contains(cube) && _isFetched == flag;
	}

	/// <summary>
	/// Palette updates go to the interior list and colour updates to the exterior list; both are
	/// applied by the next ProcessUpdates pass.
	/// </summary>
	public void QueuePaletteUpdate(Cube cube)
	{
		_remoteInteriorCubesToUpdate.Add(cube);
	}

	public void QueuePaletteUpdates(FasterList<Cube> cubes)
	{
		_remoteInteriorCubesToUpdate.AddRange(cubes);
	}

	public void QueueColorUpdates(FasterList<Cube> cubes)
	{
		_remoteExteriorCubesToUpdate.AddRange(cubes);
	}

	public void QueueColorUpdate(Cube cube)
	{
		_remoteExteriorCubesToUpdate.Add(cube);
	}

	void DestroyInChunks(Cube cube)
	{
		// Applied at once through the shared list, so any cubes already queued by the list
		// overload are destroyed in the same call before the list is cleared.
		_remoteDestroyedCubes.Add(cube);
		_chunkMeshUpdater.UpdateDestroyTextureInEditor(_remoteDestroyedCubes);
		_remoteDestroyedCubes.Clear();
	}

	void DestroyInChunks(FasterList<Cube> cubes)
	{
		_remoteDestroyedCubes.AddRange(cubes);
	}

	IEnumerator ProcessUpdates()
	{
		while (true) {
			// Yields first, so the first flush happens on the frame after start. Both colour lists
			// go in one call and are cleared only after it returns.
			yield return null;
			if (_remoteExteriorCubesToUpdate.Count > 0 || _remoteInteriorCubesToUpdate.Count > 0) {
				_chunkMeshUpdater.UpdateColorsInEditor(_remoteExteriorCubesToUpdate, _remoteInteriorCubesToUpdate);
				_remoteExteriorCubesToUpdate.Clear();
				_remoteInteriorCubesToUpdate.Clear();
			}
			if (_remoteDestroyedCubes.Count > 0) {
				_chunkMeshUpdater.UpdateDestroyTextureInEditor(_remoteDestroyedCubes);
				_remoteDestroyedCubes.Clear();
			}
		}
	}

	internal void UpdateMainColor(Cube cube)
	{
		// Main-colour changes bypass the queues and reach the updater immediately.
		_chunkMeshUpdater.UpdateMainColor(cube);
	}

	internal void UpdateMainColors(FasterList<Cube> cubes)
	{
		_chunkMeshUpdater.UpdateMainColor(cubes);
	}
}

internal sealed class UnexpectedStateException : Exception
{
	public UnexpectedStateException()
		: base("Prior loading data from data node is not built. This is a fatal error")
	{
	}
}
