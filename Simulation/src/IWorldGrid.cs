/// <summary>
/// A grid of world chunks addressed by Byte3 or Int3 positions, where four lookups come in both
/// forms. Chunk load and unload listeners receive the position and its PlacementInfo. Cubes are
/// attached to, detached from or replaced on a chunk together with their GameObject, and the grid
/// exposes sets of dirty and pending entities. It also tracks an active region and current and
/// spawn chunks, unloads chunks, raycasts to cube positions, and computes bounds as a coroutine
/// that hands the result to a callback.
/// </summary>
internal interface IWorldGrid
{
	void AddChunkLoadedListener(System.Action<Byte3, PlacementInfo> listener);
	void RemoveChunkLoadedListener(System.Action<Byte3, PlacementInfo> listener);
	void AddChunkUnloadedListener(System.Action<Byte3, PlacementInfo> listener);
	void RemoveChunkUnloadedListener(System.Action<Byte3, PlacementInfo> listener);
	UnityEngine.GameObject GetChunkObject(Int3 position);
	UnityEngine.GameObject GetChunkObject(Byte3 position);
	PlacementInfo GetChunkData(Int3 position);
	PlacementInfo GetChunkData(Byte3 position);
	void AttachToChunk(Byte3 position, Cube cube, UnityEngine.GameObject cubeObject);
	void DetachFromChunk(Byte3 position, Cube cube, UnityEngine.GameObject cubeObject);
	bool HasChunk(Int3 position);
	bool HasChunk(Byte3 position);
	bool IsChunkLoaded(Int3 position);
	bool IsChunkLoaded(Byte3 position);
	Int3 RaycastToCube(UnityEngine.RaycastHit hit, int layer);
	void SetActiveRegion(byte x, byte y, byte z);
	Byte3 GetCurrentChunk();
	System.Collections.Generic.HashSet<Cube> GetDirtyEntities();
	System.Collections.Generic.HashSet<Cube> GetPendingEntities();
	void MarkDirty(Cube cube);
	void RemoveCube(Cube cube);
	int GetLoadedChunkCount();
	System.Collections.Generic.List<UnityEngine.GameObject> GetChunkObjects(Byte3 position, bool includeInactive, bool includeNeighbours);
	MachineModel GetMachineModel();
	void UnloadChunk(Byte3 position);
	void ReplaceOnChunk(Byte3 position, Cube cube, UnityEngine.GameObject cubeObject);
	Byte3 GetSpawnChunk();
	System.Collections.IEnumerator ComputeBounds(System.Action<UnityEngine.Bounds> onComplete);
	UnityEngine.Vector3 GetWorldPosition(MachineModel machineModel);
}
