/*
 * Six per-face occlusion flags, all true by default, serialized with their owner.
 */
using System;
using UnityEngine;

[Serializable]
public class CubeOccludingFaces
{
	public bool up = true;

	public bool down = true;

	public bool left = true;

	public bool right = true;

	public bool back = true;

	public bool front = true;
}
