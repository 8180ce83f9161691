/*
 * Groups a 2D position with an index and a count for a depot button.
 */
using UnityEngine;

public struct DepotButtonData
{
	private Vector2 position;

	private int index;

	private int count;
}
