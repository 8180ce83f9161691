/*
 * Computes a mass summary for a list of cubes and, when asked, a rotation toward the principal
 * axes of their inertia plus a per-axis scale, then passes the result to the callback given at
 * construction. Recalculate stores the cube list in a field that every helper reads, so the
 * helpers only work after it has been set. Alignment applies one plane rotation per axis pair,
 * updating cached offsets between pairs, and folds the Euler angles into (-45, 45] degrees. The
 * scale sums box and parallel-axis inertia over each cube's collider bounds in that rotated frame.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class InertiaAligner
{
	/// <summary>
	/// One InertiaResult instance is reused: each Recalculate overwrites it before the callback
	/// runs, so a listener that keeps the reference will see later results.
	/// </summary>
	public InertiaAligner(Action<InertiaAligner.InertiaResult> onRecalculated, int capacity)
	{
		this.identity = new float[,]
		{
			{
				1f,
				0f,
				0f
			},
			{
				0f,
				1f,
				0f
			},
			{
				0f,
				0f,
				1f
			}
		};
		this.result = new InertiaAligner.InertiaResult();
		this.relativePositions = new Dictionary<Cube, Vector3>();
		this.relativePositions = new Dictionary<Cube, Vector3>(capacity);
		this.onRecalculated = onRecalculated;
	}

	public void Recalculate(FasterList<Cube> cubes, bool alignToInertia)
	{
		Quaternion quaternion = Quaternion.identity;
		Vector3 vector;
		Vector3 vector2 = Vector3.one;
		this.cubes = cubes;
		float num;
		float num2;
		this.CalculateCenterOfMassAndMomentsOfInertia(out vector, out num, out num2);
		// Without alignment the rotation stays identity and the scale stays (1, 1, 1).
		if (alignToInertia)
		{
			quaternion = this.CalculateDiagonalizedInertiaTensorRotation(vector);
			vector2 = this.CalculateInertiaTensorScale(vector, quaternion);
		}
		this.result.Set(vector, vector2, quaternion, num, num2);
		this.onRecalculated.Invoke(this.result);
	}

	private void CalculateCenterOfMassAndMomentsOfInertia(out Vector3 centerOfMass, out float mass, out float inertia)
	{
		// Positions are weighted by mass*centerOfMassWeight, while mass and inertia are plain averages of eos and
		// eot over the cubes. An empty list divides by zero and gives NaN.
		centerOfMass = Vector3.zero;
		mass = 0f;
		inertia = 0f;
		float num = 0f;
		Cube[] array = this.cubes.ToArrayFast();
		for (int i = 0; i < this.cubes.Count; i++)
		{
			Cube cube = array[i];
			float num2 = cube.mass * cube.centerOfMassWeight;
			num += num2;
			centerOfMass += num2 * this.CalculateWheelMassPosition(cube);
			mass += cube.eos;
			inertia += cube.eot;
		}
		centerOfMass /= num;
		mass /= this.cubes.Count;
		inertia /= this.cubes.Count;
	}

	private Vector3 CalculateWheelMassPosition(Cube cube)
	{
		return VoxelMath.ToWorldPosition(cube.gridPosition, TargetType.Player) + VoxelMath.ToWorldScale(OrientationCodec.GetOrientation(cube.rotationIndex) * cube.centerOfMassOffset, TargetType.Player);
	}

	/// <summary>
	/// Returns the axis not named by either argument, e.g. (0, 2) gives 1; that axis receives the
	/// Euler angle for the rotation in the plane of the other two.
	/// </summary>
	private int GetAxisIndex(int first, int second)
	{
		for (int i = 0; i < 3; i++)
		{
			if (i != first && i != second)
			{
				return i;
			}
		}
		return 0;
	}

	private Quaternion CalculateDiagonalizedInertiaTensorRotation(Vector3 centerOfMass)
	{
		// Offsets from the center of mass are cached per cube because each plane rotation below
		// rewrites them for the axis pairs that follow.
		this.relativePositions.Clear();
		for (int i = 0; i < this.cubes.Count; i++)
		{
			Cube cube = this.cubes[i];
			Vector3 vector = this.CalculateWheelMassPosition(cube);
			Vector3 value = vector - centerOfMass;
			this.relativePositions[cube] = value;
		}
		Vector3 vector2 = Vector3.zero;
		for (int j = 0; j < 3; j++)
		{
			int num = j + 1;
			while (num < 3)
			{
				int axisIndex = this.GetAxisIndex(j, num);
				float num2 = 0f;
				float num3 = 0f;
				for (int k = 0; k < this.cubes.Count; k++)
				{
					Cube cube2 = this.cubes[k];
					Vector3 vector3 = this.relativePositions[cube2];
					int index = j;
					int index2 = num;
					float num4 = vector3[index];
					float num5 = vector3[index2];
					if (axisIndex == 0 || axisIndex == 2)
					{
						num4 *= -1f;
					}
					num2 += cube2.mass * num4 * num5;
					num3 += cube2.mass * (num4 * num4 - num5 * num5);
				}
				num2 *= 2f;
				float num6;
				// The angle is half the arctangent of -num2/num3, in radians, and a zero on either
				// side gives no rotation; e.g. num2 = 2 and num3 = -2 give atan(1)/2, about 0.393
				// rad or 22.5 degrees.
				if (num2 == 0f)
				{
					num6 = 0f;
				}
				else if (num3 == 0f)
				{
					num6 = 0f;
				}
				else
				{
					num6 = Mathf.Atan(-num2 / num3) * 0.5f;
				}
				// Stored in degrees (57.29578 is 180/π) because Quaternion.Euler takes degrees.
				vector2[axisIndex] = num6 * 57.29578f;
				// Turning the cached offsets by this angle lets later axis pairs work on positions
				// already rotated by earlier pairs.
				for (int l = 0; l < this.cubes.Count; l++)
				{
					Cube cube3 = this.cubes[l];
					Vector3 vector4 = this.relativePositions[cube3];
					float num7 = vector4[j];
					float num8 = vector4[num];
					float num9 = Mathf.Cos(num6);
					float num10 = Mathf.Sin(num6);
					vector4[j] = num7 * num9 - num8 * num10;
					vector4[num] = num7 * num10 + num8 * num9;
					this.relativePositions[cube3] = vector4;
				}
				num++;
			}
		}
		// Each angle is folded into (-45, 45] by quarter turns; for (0, 0, 60), RotateAxis on z
		// with -1 keeps z at 60 and then adds -90, giving -30.
		for (int m = 0; m < 3; m++)
		{
			while (vector2[m] <= -45f)
			{
				this.RotateAxis(ref vector2, m, 1f);
			}
			while (vector2[m] > 45f)
			{
				this.RotateAxis(ref vector2, m, -1f);
			}
		}
		return Quaternion.Euler(vector2);
	}

	/// <summary>
	/// Turns the whole angle vector a quarter turn about the axis, which swaps the other two
	/// components and negates one of them, then shifts that axis by the same 90 degrees.
	/// </summary>
	private void RotateAxis(ref Vector3 angles, int axis, float direction)
	{
		Vector3 zero = Vector3.zero;
		zero[axis] = direction * 90f;
		angles = Quaternion.Euler(zero) * angles;
		angles[axis] += direction * 90f;
	}

	private Vector3 CalculateInertiaTensorScale(Vector3 centerOfMass, Quaternion rotation)
	{
		Vector3 vector = Vector3.zero;
		for (int i = 0; i < this.cubes.Count; i++)
		{
			Cube cube = this.cubes[i];
			Vector3 b = this.CalculateWheelMassPosition(cube);
			Vector3 p = b - centerOfMass;
			// Each cube's part is already blended into lengths before it is added, so the total is
			// a sum of per-cube blends.
			Vector3 b2 = this.CalculateInertiaTensorScaleRelative2(cube, p, rotation);
			vector += b2;
		}
		return vector;
	}

	private Vector3 CalculateInertiaTensorScaleRelative2(Cube cube, Vector3 relativePosition, Quaternion rotation)
	{
		float num = this.CalculateInertiaTensorScaleRelative(cube.colliderInfos);
		// A cube whose bounds have zero total volume adds nothing, which also keeps the volume
		// share below from dividing by zero.
		if (num <= 0f)
		{
			return Vector3.zero;
		}
		Vector3 result = Vector3.zero;
		ModelBoundsInfo[] bounds = cube.colliderInfos;
		for (int i = 0; i < bounds.Length; i++)
		{
			IViewPositions target = bounds[i].target;
			Vector3 size = target.GetAnchorPosition();
			// The GetAnchorPosition vector serves as box extents, and the cube's mass is split by
			// volume share; e.g. volumes 1 and 3 with mass 8 give 2 and 6.
			float num2 = Mathf.Abs(size.x * size.y * size.z);
			float mass = cube.mass * (num2 / num);
			Vector3 boxInertia = this.CalculateBoxInertia(mass, target.GetAnchorPosition());
			// The collider's offset from the center of mass is brought into the aligned frame by
			// the inverse rotation.
			Vector3 offset = Quaternion.Inverse(rotation) * (relativePosition + target.GetTargetPosition());
			// These steps form m·(|d|²·I − d⊗d), the parallel-axis term, and only its diagonal is
			// kept.
			float[,] squareTensor = this.Multiply(this.identity, Vector3.Dot(offset, offset));
			float[,] difference = this.Subtract(squareTensor, this.OuterProduct(offset, offset));
			float[,] parallelAxis = this.Multiply(difference, mass);
			Vector3 pointInertia = new Vector3(parallelAxis[0, 0], parallelAxis[1, 1], parallelAxis[2, 2]);
			this.Abs(ref boxInertia, ref pointInertia);
			result += boxInertia + pointInertia;
		}
		this.ConvertInertiaTensorScaleToLengths(ref result);
		return result;
	}

	/// <summary>
	/// Solid box moments: m/12 times the squared extents on the other two axes; mass 12 with size
	/// (1, 2, 3) gives (13, 10, 5).
	/// </summary>
	private Vector3 CalculateBoxInertia(float mass, Vector3 size)
	{
		float factor = mass / 12f;
		Vector3 inertia = Vector3.zero;
		for (int i = 0; i < 3; i++)
		{
			float first = size[this.WrapAxis(i + 1)];
			float second = size[this.WrapAxis(i + 2)];
			inertia[i] = factor * (first * first + second * second);
		}
		return inertia;
	}

	/// <summary>
	/// Maps any axis index into 0..2, e.g. 4 becomes 1 and -1 becomes 2.
	/// </summary>
	private int WrapAxis(int index)
	{
		while (index < 0)
		{
			index += 3;
		}
		while (index >= 3)
		{
			index -= 3;
		}
		return index;
	}

	private float[,] Multiply(float[,] matrix, float factor)
	{
		float[,] scaled = new float[3, 3];
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				scaled[i, j] = matrix[i, j] * factor;
			}
		}
		return scaled;
	}

	private float[,] OuterProduct(Vector3 first, Vector3 second)
	{
		float[,] product = new float[3, 3];
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				product[i, j] = first[i] * second[j];
			}
		}
		return product;
	}

	private float[,] Subtract(float[,] first, float[,] second)
	{
		float[,] difference = new float[3, 3];
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				difference[i, j] = first[i, j] - second[i, j];
			}
		}
		return difference;
	}

	private void Abs(ref Vector3 first, ref Vector3 second)
	{
		for (int i = 0; i < 3; i++)
		{
			first[i] = Mathf.Abs(first[i]);
			second[i] = Mathf.Abs(second[i]);
		}
	}

	/// <summary>
	/// Keeps the vector's length but puts 80% of it along its own direction and 20% evenly over the
	/// three axes; (10, 0, 0) becomes about (9.15, 1.15, 1.15), and a zero vector stays zero.
	/// </summary>
	private void ConvertInertiaTensorScaleToLengths(ref Vector3 scale)
	{
		float magnitude = scale.magnitude;
		Vector3 normalized = scale.normalized;
		Vector3 rhs = normalized * magnitude * 0.8f;
		Vector3 rhs2 = Vector3.one.normalized * magnitude * 0.2f;
		scale = rhs + rhs2;
	}

	private float CalculateInertiaTensorScaleRelative(ModelBoundsInfo[] bounds)
	{
		float num = 0f;
		for (int i = 0; i < bounds.Length; i++)
		{
			Vector3 size = bounds[i].target.GetAnchorPosition();
			num += Mathf.Abs(size.x * size.y * size.z);
		}
		return num;
	}

	private readonly float[,] identity;

	private InertiaAligner.InertiaResult result;

	private Action<InertiaAligner.InertiaResult> onRecalculated;

	/// <summary>
	/// Set by Recalculate and read by every helper in place of a parameter.
	/// </summary>
	private FasterList<Cube> cubes;

	private Dictionary<Cube, Vector3> relativePositions;

	/// <summary>
	/// A mutable holder overwritten by Set; offset carries the computed scale, while mass and
	/// inertia hold the averages from the first pass.
	/// </summary>
	public sealed class InertiaResult
	{
		public void Set(Vector3 center, Vector3 offset, Quaternion rotation, float mass, float inertia)
		{
			this.center = center;
			this.offset = offset;
			this.rotation = rotation;
			this.mass = mass;
			this.inertia = inertia;
		}

		public Vector3 center;

		public Vector3 offset;

		public Quaternion rotation;

		public float mass;

		public float inertia;
	}
}
