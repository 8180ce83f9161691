/*
 * A serializable pair of an offset vector and a direction vector, kept as public fields so Unity
 * can serialize them.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class ConnectionPoint
{
	public Vector3 offset;
	public Vector3 direction;
	
	public ConnectionPoint(Vector3 offset, Vector3 direction)
	{
		this.offset = offset;
		this.direction = direction;
	}
}
