/*
 * Holds one record of a session id, a Byte3 position, a kind and subkind, an active flag and a
 * timestamp. Static helpers map rotations to and from indices into a shared table of 24
 * quaternions. FindOrientationIndex and GetOrientation undo each other for rotations that match a
 * table entry, while SnapToOrientation picks the nearest entry for any rotation.
 */
using System;
using UnityEngine;

sealed class OrientationCodec
{
	public OrientationCodec()
	{
	}

	/// <summary>
	/// Copies each of the six fields from other, which must not be null.
	/// </summary>
	public OrientationCodec(OrientationCodec other)
	{
		this.SessionId = other.SessionId;
		this.Position = other.Position;
		this.Kind = other.Kind;
		this.Subkind = other.Subkind;
		this.IsActive = other.IsActive;
		this.Timestamp = other.Timestamp;
	}

	/// <summary>
	/// Returns the first index whose entry lies within 0.1 degrees of rotation, or -1 when none
	/// does. Quaternion.Angle treats q and -q as the same rotation.
	/// </summary>
	public static int FindOrientationIndex(UnityEngine.Quaternion rotation)
	{
		int result = 0;
		foreach (UnityEngine.Quaternion orientation in OrientationCodec.orientations)
		{
			float angle = UnityEngine.Quaternion.Angle(orientation, rotation);
			if (angle < 0.1f)
			{
				return result;
			}
			result++;
		}
		return -1;
	}

	/// <summary>
	/// Out-of-range input logs an exception and returns identity, the same value as entry 0, so an
	/// index of 24 or -1 still yields a valid rotation.
	/// </summary>
	public static UnityEngine.Quaternion GetOrientation(int index)
	{
		if (index < 0 || index >= 24)
		{
			Utility.Console.LogException(new Exception(ResourceStrings.Lookup(-700108865)));
			return UnityEngine.Quaternion.identity;
		}

		UnityEngine.Quaternion result;
		result = new UnityEngine.Quaternion();

		return result = OrientationCodec.orientations[index];
	}

	/// <summary>
	/// The starting bestAngle of 50000 is larger than any angle Quaternion.Angle returns, so the
	/// first entry always replaces rotation. Because the test is strict less-than, ties keep the
	/// earlier entry.
	/// </summary>
	public static UnityEngine.Quaternion SnapToOrientation(UnityEngine.Quaternion rotation)
	{
		UnityEngine.Quaternion result = rotation;
		float bestAngle = 50000f;
		foreach (UnityEngine.Quaternion quaternion in OrientationCodec.orientations)
		{
			float angle = UnityEngine.Quaternion.Angle(quaternion, rotation);
			if (angle < bestAngle)
			{
				bestAngle = angle;
				result = quaternion;
			}
		}
		return result;
	}

	public uint SessionId;

	public Byte3 Position;

	public byte Kind;

	public byte Subkind;

	public bool IsActive;

	public uint Timestamp;

	public static UnityEngine.Quaternion[] orientations = new UnityEngine.Quaternion[]
	{
		new UnityEngine.Quaternion(0f, 0f, 0f, 1f),
		new UnityEngine.Quaternion(0f, 0f, 0.707106769f, 0.707106769f),
		new UnityEngine.Quaternion(0f, 0f, 1f, 0f),
		new UnityEngine.Quaternion(0f, 0f, 0.707106769f, -0.707106769f),
		new UnityEngine.Quaternion(0f, 0.707106769f, 0f, 0.707106769f),
		new UnityEngine.Quaternion(0.5f, 0.5f, 0.5f, 0.5f),
		new UnityEngine.Quaternion(-0.5f, -0.5f, -0.5f, 0.5f),
		new UnityEngine.Quaternion(0.5f, -0.5f, 0.5f, -0.5f),
		new UnityEngine.Quaternion(0.5f, 0.5f, -0.5f, -0.5f),
		new UnityEngine.Quaternion(0.5f, -0.5f, -0.5f, 0.5f),
		new UnityEngine.Quaternion(0.5f, -0.5f, 0.5f, 0.5f),
		new UnityEngine.Quaternion(-0.5f, -0.5f, 0.5f, -0.5f),
		new UnityEngine.Quaternion(0.5f, -0.5f, -0.5f, -0.5f),
		new UnityEngine.Quaternion(0.707106769f, 0f, 0.707106769f, 0f),
		new UnityEngine.Quaternion(0f, 1f, 0f, 0f),
		new UnityEngine.Quaternion(0.707106769f, 0.707106769f, 0f, 0f),
		new UnityEngine.Quaternion(1f, 0f, 0f, 0f),
		new UnityEngine.Quaternion(0.707106769f, -0.707106769f, 0f, 0f),
		new UnityEngine.Quaternion(0f, 0.707106769f, 0f, -0.707106769f),
		new UnityEngine.Quaternion(0.707106769f, 0f, -0.707106769f, 0f),
		new UnityEngine.Quaternion(0.707106769f, 0f, 0f, 0.707106769f),
		new UnityEngine.Quaternion(0f, -0.707106769f, 0.707106769f, 0f),
		new UnityEngine.Quaternion(0.707106769f, 0f, 0f, -0.707106769f),
		new UnityEngine.Quaternion(0f, -0.707106769f, -0.707106769f, 0f)
	};
}
