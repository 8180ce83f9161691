using UnityEngine;

internal sealed partial class RobotShopController
{
	private sealed partial class MachineBuildIterator
	{
		/// <summary>
		/// Builds the previewed robot in the showroom: each cube from the cube factory at its cell
		/// and orientation, 50 cubes a frame. Once all are built the loading indicator is done.
		/// </summary>
		public bool MoveNext()
		{
			switch (state)
			{
				case 0:
					counter = 0;
					state = 1;
					break;
				case 1:
					break;
				default:
					return false;
			}
			CubeCollection cubes = machineData.GetCubes();
			while (counter < cubes.GetCubeCount())
			{
				currentCube = cubes[counter];
				cubeObject = owner.CubeFactory.BuildCube(new CubeTypeID(currentCube.SessionId), VoxelMath.ToWorldPosition(currentCube.Position, TargetType.Player), OrientationCodec.GetOrientation(currentCube.Kind), TargetType.Player);
				owner._machines.Add(cubeObject);
				counter++;
				if (counter % 50 == 0)
				{
					current = null;
					return true;
				}
			}
			owner.LoadingPresenter.NotifyLoadingDone();
			state = -1;
			return false;
		}
	}
}
