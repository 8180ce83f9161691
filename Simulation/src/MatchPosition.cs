/*
 * Copies the assigned target's world position onto this object every LateUpdate, after that
 * frame's Update movement.
 */
using UnityEngine;

public class MatchPosition : MonoBehaviour
{
	public Transform target;

	private Transform _transform;

	private void Awake()
	{
		_transform = transform;
	}

	private void LateUpdate()
	{
		_transform.position = target.position;
	}
}
