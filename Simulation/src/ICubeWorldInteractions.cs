/// <summary>
/// Places, checks and removes cubes in the build world, with add and remove pairs for entity-added,
/// entity-removed and start listeners. Placement checks take a cube type together with a raycast
/// hit, a grid position with direction and rotation, or a world position, and removal is checked
/// against a grid position and IBlockFlags. PlaceCube also takes a palette index and flags, while
/// PlaceCubeWithFlags takes no cube type; both return the created GameObject.
/// </summary>
internal interface ICubeWorldInteractions
{
	void AddEntityAddedListener(System.Action<Cube> listener);
	void RemoveEntityAddedListener(System.Action<Cube> listener);
	void AddEntityRemovedListener(System.Action<Cube> listener);
	void RemoveEntityRemovedListener(System.Action<Cube> listener);
	void AddStartListener(System.Action listener);
	void RemoveStartListener(System.Action listener);
	bool CanPlaceCube(UnityEngine.RaycastHit hit, CubeTypeID cubeType);
	bool CanPlaceCubeAt(Int3 gridPosition, Int3 direction, UnityEngine.Vector3 rotation, CubeTypeID cubeType);
	bool CanPlaceCubeAt(UnityEngine.Vector3 position, CubeTypeID cubeType);
	bool CanRemoveCube(Int3 gridPosition, IBlockFlags flags);
	UnityEngine.GameObject PlaceCube(Int3 gridPosition, Int3 direction, UnityEngine.Vector3 rotation, CubeTypeID cubeType, int paletteIndex, IBlockFlags flags);
	UnityEngine.GameObject PlaceCubeWithFlags(Int3 gridPosition, Int3 direction, UnityEngine.Vector3 rotation, IBlockFlags flags);
	void RemoveCube(Cube cube);
	void ClearCubes();
	void Rebuild();
	void SetMachineModel(MachineModel machineModel);
	void SetWeaponCategory(WeaponSubCategory category);
}
