using Svelto.IoC;
using System.Collections.Generic;
using UnityEngine;

internal sealed class CubeBoundsCache
{
	private IWorldGrid _entityViewProvider;
	private Dictionary<CubeTypeID, GridBounds> _boundsByType = new Dictionary<CubeTypeID, GridBounds>();

	[Inject]
	public IWorldGrid EntityViewProviderProperty
	{
		private get { return _entityViewProvider; }
		set { _entityViewProvider = value; }
	}

	public GridBounds GetCubeBounds(Cube cube)
	{
		CubeTypeID cubeType = cube.GetPersistentCubeData().cubeType;
		if (!_boundsByType.ContainsKey(cubeType))
		{
			CacheCubeBounds(cubeType, cube);
		}
		GridBounds bounds = new GridBounds(_boundsByType[cubeType]);
		Quaternion rotation = OrientationCodec.GetOrientation(cube.rotationIndex);
		bounds.MinBounds = new Int3(rotation * bounds.MinBounds.ToVector3());
		bounds.MaxBounds = new Int3(rotation * bounds.MaxBounds.ToVector3());
		return bounds;
	}

	private void CacheCubeBounds(CubeTypeID cubeType, Cube cube)
	{
		GameObject cubeObject = EntityViewProviderProperty.GetChunkObject(cube.gridPosition);
		Collider[] colliders = cubeObject.GetComponentsInChildren<Collider>();
		GridBounds bounds = new GridBounds();
		foreach (Collider collider in colliders)
		{
			Int3 min, max;
			VoxelMath.GetBoundsCells(collider.bounds, TargetType.Player, out min, out max);
			for (int axis = 0; axis < 3; axis++)
			{
				bounds.MinBounds[axis] = Mathf.Min(bounds.MinBounds[axis], min[axis]);
				bounds.MaxBounds[axis] = Mathf.Max(bounds.MaxBounds[axis], max[axis]);
			}
		}
		bounds.MinBounds -= (Int3)cube.gridPosition;
		bounds.MaxBounds -= (Int3)cube.gridPosition;
		Quaternion inverseRotation = Quaternion.Inverse(OrientationCodec.GetOrientation(cube.rotationIndex));
		bounds.MinBounds = new Int3(inverseRotation * bounds.MinBounds.ToVector3());
		bounds.MaxBounds = new Int3(inverseRotation * bounds.MaxBounds.ToVector3());
		_boundsByType[cubeType] = bounds;
	}
}
