/*
 * Pairs a cube's grid cell with its rotation for one placement.
 */
using UnityEngine;

public struct CubePlacedData
{
	public Byte3 gridLocation;

	public Quaternion rotation;
}
