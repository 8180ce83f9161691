/*
 * Holds a rigidbody with an active flag and a position and velocity that start at zero.
 */
using UnityEngine;

internal sealed class BodyState
{
	public bool isActive;
	public Vector3 position = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public Rigidbody body;
}
