/*
 * Walks integer voxel lines through a target's grid to find struck cells and spread damage among
 * them. RaycastGridCell turns a physics hit into grid coordinates local to the hit rigidbody and
 * walks from there along the ray. It reports the first occupied cell in key, along with the object
 * id and the view it used. CollectCellsAlongRay starts from such a cell, walks a second line and
 * hands each new owner to AddCube until the damage budget rayShots is used up. Both walks step
 * along whichever axis has the largest span, capped by the view's current chunk size on that axis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class GridRaycaster
{
	public static bool RaycastGridCell(RaycastHit hit, Vector3 position, Vector3 direction, float dirMagnitude, TargetViewRegistry robotMgr, BoardService memberDataProvider, TargetType targetType, Byte3? cachedKey, ref Byte3 key, ref int username, ref IWorldGrid space)
	{
		// Without a rigidbody above the collider there is no grid to walk, so username is set to
		// -1 and key and space stay untouched.
		Rigidbody rigidbody = GameObjectUtils.GetRigidbodyInParents(hit.collider.transform);
		if(rigidbody == null)
		{
			username = -1;
			return false;
		}

		var moveDir = direction.normalized;
		var robotObject = GameObjectUtils.GetRootObject(rigidbody.transform);
		// The id is looked up as a Player object whatever targetType is; targetType only feeds the
		// grid scaling below.
		username = memberDataProvider.GetObjectId(TargetType.Player, robotObject);

		//Quaternion inverse uses less instructions than Matrix
		Quaternion matrix = Quaternion.Inverse(rigidbody.rotation);

		//Local space of robot, we avoid hits on the edge of a robot that end up in empty space by including the first step of the ray (0.02 is roughly a few cubes in unit space)
		var localStart = matrix * ((moveDir * 0.02f) + hit.point - rigidbody.position);

		//Get ray origin converted from world space to hull voxel space
		var robotV3 = VoxelMath.ToGridScale(localStart, targetType);

		//Ortient the ray to the local space of the robot, meaning we get the same voxel repeated as we walk over the hull
		Vector3 relativeMoveDir = matrix * direction.normalized;

		//Space is the first section of the hull that was hit
		space = robotMgr.GetView(TargetType.Player, username);

		//Decrease the distance travelled by however much distance we travelled to the first voxel
		var distance = VoxelMath.ToGridScale(dirMagnitude - Vector3.Distance(position, hit.point), targetType);
		//Get ray destination in local space of hull
		var finish = robotV3 + relativeMoveDir * distance;

		//Convert to int3 on the basis that if we hit something at 11.123, the voxel we need is 11
		var hitPos = new Int3(Mathf.FloorToInt(robotV3.x), Mathf.FloorToInt(robotV3.y), Mathf.FloorToInt(robotV3.z));
		// Flooring keeps negative coordinates consistent: -0.3 becomes -1, not the 0 a plain int
		// cast would give.
		var finishPos = new Int3(Mathf.FloorToInt(finish.x), Mathf.FloorToInt(finish.y), Mathf.FloorToInt(finish.z));

		var distanceX = finishPos.x - hitPos.x;
		var distanceY = finishPos.y - hitPos.y;
		var distanceZ = finishPos.z - hitPos.z;

		var distanceXAbs = Mathf.Abs(distanceX);
		var distanceYAbs = Mathf.Abs(distanceY);
		var distanceZAbs = Mathf.Abs(distanceZ);

		// Spans are doubled so the error terms stay whole numbers instead of needing the half-step
		// fraction of a continuous line.
		var doubleDistanceXAbs = distanceXAbs << 1;
		var doubleDistanceYAbs = distanceYAbs << 1;
		var doubleDistanceZAbs = distanceZAbs << 1;

		var xSign = distanceX < 0 ? -1 : 1;
		var ySign = distanceY < 0 ? -1 : 1;
		var zSign = distanceZ < 0 ? -1 : 1;

		// Each branch needs a strictly largest span. If two axes tie for it, or the ray stays
		// inside one voxel, no branch runs and the method returns false.
		if (distanceXAbs > distanceYAbs && distanceXAbs > distanceZAbs)
		{
			// Worked trace for spans (6,2,0): errorY starts at 2*2-6 = -2, grows by 4 each step
			// and drops by 12 whenever y moves. It turns positive at steps 1 and 4, so y advances
			// twice over six x steps, matching the 6:2 slope.
			var errorY = doubleDistanceYAbs - distanceXAbs;
			var errorZ = doubleDistanceZAbs - distanceXAbs;
			for (var a = 0; a < distanceXAbs && a < space.GetCurrentChunk().x; a++) //span must be length of x for a straight line in voxel space
			{
				// The starting voxel is tested before any step and the loop runs span times, so
				// the floored finish voxel itself is never tested.
				var cell = space.GetChunkData(hitPos);
				if (cell != null && cell.GetOwner() != null)
				{
					// key receives the cell's stored position rather than hitPos, so the caller
					// gets the grid's own coordinates for that cell.
					key = cell.GetPosition();
					return true;
				}

				if (errorY > 0)
				{
					hitPos.y += ySign;
					errorY -= doubleDistanceXAbs;
				}
				if (errorZ > 0)
				{
					hitPos.z += zSign;
					errorZ -= doubleDistanceXAbs;
				}

				errorY += doubleDistanceYAbs;
				errorZ += doubleDistanceZAbs;
				hitPos.x += xSign;
			}
		}
		else if (distanceYAbs > distanceXAbs && distanceYAbs > distanceZAbs)
		{
			// Same stepping as the x branch with y as the driving axis; x and z drift by their
			// error terms.
			var errorX = doubleDistanceXAbs - distanceYAbs;
			var errorZ = doubleDistanceZAbs - distanceYAbs;
			for (var a = 0; a < distanceYAbs && a < space.GetCurrentChunk().y; a++)
			{
				var cell = space.GetChunkData(hitPos);
				if (cell != null && cell.GetOwner() != null)
				{
					key = cell.GetPosition();
					return true;
				}

				if (errorX > 0)
				{
					hitPos.x += xSign;
					errorX -= doubleDistanceYAbs;
				}
				if (errorZ > 0)
				{
					hitPos.z += zSign;
					errorZ -= doubleDistanceYAbs;
				}

				errorX += doubleDistanceXAbs;
				errorZ += doubleDistanceZAbs;
				hitPos.y += ySign;
			}
		}
		else if (distanceZAbs > distanceXAbs && distanceZAbs > distanceYAbs)
		{
			// Same stepping again with z as the driving axis.
			var errorX = doubleDistanceXAbs - distanceZAbs;
			var errorY = doubleDistanceYAbs - distanceZAbs;
			for (var a = 0; a < distanceZAbs && a < space.GetCurrentChunk().z; a++)
			{
				var cell = space.GetChunkData(hitPos);
				if (cell != null && cell.GetOwner() != null)
				{
					key = cell.GetPosition();
					return true;
				}

				if (errorX > 0)
				{
					hitPos.x += xSign;
					errorX -= doubleDistanceZAbs;
				}
				if (errorY > 0)
				{
					hitPos.y += ySign;
					errorY -= doubleDistanceZAbs;
				}

				errorX += doubleDistanceXAbs;
				errorY += doubleDistanceYAbs;
				hitPos.z += zSign;
			}
		}

		return false;
	}

	public static void CollectCellsAlongRay(Byte3 key, IWorldGrid space, int rayShots, Vector3 direction, float explosionRange, ref Dictionary<Cube, int> list)
	{
		// The end point is key plus the unnormalized direction scaled by explosionRange, so the
		// line's length in cells depends on both.
		var startPos = key.ToVector3() + (direction * explosionRange);

		var endPos = new Int3 (Mathf.FloorToInt (startPos.x), Mathf.FloorToInt (startPos.y), Mathf.FloorToInt (startPos.z));

		var robotExplosionStart = new Int3 ((int)key.x, (int)key.y, (int)key.z);

		var distanceX = endPos.x - robotExplosionStart.x;
		var distanceY = endPos.y - robotExplosionStart.y;
		var distanceZ = endPos.z - robotExplosionStart.z;

		var distanceXAbs = Mathf.Abs(distanceX);
		var distanceYAbs = Mathf.Abs(distanceY);
		var distanceZAbs = Mathf.Abs(distanceZ);

		var doubleDistanceXAbs = distanceXAbs << 1;
		var doubleDistanceYAbs = distanceYAbs << 1;
		var doubleDistanceZAbs = distanceZAbs << 1;

		var xSign = distanceX < 0 ? -1 : 1;
		var ySign = distanceY < 0 ? -1 : 1;
		var zSign = distanceZ < 0 ? -1 : 1;

		// count totals the damage assigned so far and is compared with rayShots after each new
		// owner.
		var count = 0;

		if (distanceXAbs > distanceYAbs && distanceXAbs > distanceZAbs)
		{
			var errorY = doubleDistanceYAbs - distanceXAbs;
			var errorZ = doubleDistanceZAbs - distanceXAbs;

			var keys = space.GetCurrentChunk();

			// cap ends up as the smaller of the chunk size on the driving axis and the span. The
			// cast to byte only runs when the span is below a byte-sized cap, so it keeps the
			// value.
			var cap = keys.x;
			if (distanceXAbs < cap)
				cap = (byte)distanceXAbs;

			for (var a = 0; a < distanceXAbs && a < cap; a++) //span must be length of x for a straight line in voxel space
			{
				var robot = space.GetChunkData(robotExplosionStart);
				// The ContainsKey check counts each owner once even when the line crosses several
				// of its cells, and it keeps Dictionary.Add from throwing on a repeat.
				if (robot != null && robot.GetOwner() != null && !list.ContainsKey(robot.GetOwner()))
				{
					AddCube(robot.GetOwner(), rayShots, ref count, ref list);
					// Stopping on exact equality works because AddCube never lets count pass
					// rayShots.
					if (count == rayShots)
						return;
				}

				if (errorY > 0)
				{
					robotExplosionStart.y += ySign;
					errorY -= doubleDistanceXAbs;
				}
				if (errorZ > 0)
				{
					robotExplosionStart.z += zSign;
					errorZ -= doubleDistanceXAbs;
				}

				errorY += doubleDistanceYAbs;
				errorZ += doubleDistanceZAbs;
				robotExplosionStart.x += xSign;
			}
		}
		else if (distanceYAbs > distanceXAbs && distanceYAbs > distanceZAbs)
		{
			var errorX = doubleDistanceXAbs - distanceYAbs;
			var errorZ = doubleDistanceZAbs - distanceYAbs;

			var keys = space.GetCurrentChunk();

			var cap = keys.y;
			if (distanceYAbs < cap)
				cap = (byte)distanceYAbs;

			for (var a = 0; a < distanceYAbs && a < cap; a++)
			{
				var robot = space.GetChunkData(robotExplosionStart);
				if (robot != null && robot.GetOwner() != null && !list.ContainsKey(robot.GetOwner()))
				{
					AddCube(robot.GetOwner(), rayShots, ref count, ref list);
					if (count == rayShots)
						return;
				}

				if (errorX > 0)
				{
					robotExplosionStart.x += xSign;
					errorX -= doubleDistanceYAbs;
				}
				if (errorZ > 0)
				{
					robotExplosionStart.z += zSign;
					errorZ -= doubleDistanceYAbs;
				}

				errorX += doubleDistanceXAbs;
				errorZ += doubleDistanceZAbs;
				robotExplosionStart.y += ySign;
			}
		}
		else if (distanceZAbs > distanceXAbs && distanceZAbs > distanceYAbs)
		{
			var errorX = doubleDistanceXAbs - distanceZAbs;
			var errorY = doubleDistanceYAbs - distanceZAbs;

			var keys = space.GetCurrentChunk();

			var cap = keys.z;
			if (distanceZAbs < cap)
				cap = (byte)distanceZAbs;

			for (var a = 0; a < distanceZAbs && a < cap; a++)
			{
				var robot = space.GetChunkData(robotExplosionStart);
				if (robot != null && robot.GetOwner() != null && !list.ContainsKey(robot.GetOwner()))
				{
					AddCube(robot.GetOwner(), rayShots, ref count, ref list);
					if (count == rayShots)
						return;
				}

				if (errorX > 0)
				{
					robotExplosionStart.x += xSign;
					errorX -= doubleDistanceZAbs;
				}
				if (errorY > 0)
				{
					robotExplosionStart.y += ySign;
					errorY -= doubleDistanceZAbs;
				}

				errorX += doubleDistanceXAbs;
				errorY += doubleDistanceYAbs;
				robotExplosionStart.z += zSign;
			}
		}
	}
	/// <summary>
	/// Each cube absorbs up to its health from what is left of the budget and is stored with its
	/// remaining health. With rayShots 5 and cubes of health 3 then 4, the first takes 3 (count 3,
	/// stored 0). The second takes min(4, 2) = 2 (count 5, stored 2), and the walk ends.
	/// </summary>
	private static void AddCube(Cube ublock, int rayShots, ref int count, ref Dictionary<Cube, int> list)
	{
		var countChange = Mathf.Min(ublock.health, rayShots - count);
		count += countChange;
		list.Add(ublock, ublock.health - countChange);
	}
}
