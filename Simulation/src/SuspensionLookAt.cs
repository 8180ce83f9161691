/*
 * Keeps a suspension arm pointed at its target every frame, with the base rotation's up as the
 * arm's up; a flipped arm points away from the target instead.
 */
using UnityEngine;

internal sealed class SuspensionLookAt : MonoBehaviour
{
	Transform _target;

	Transform _baseRotation;

	bool _flip;

	public void InitialiseLook(Transform target, Transform baseRotation, bool flip)
	{
		_target = target;
		_baseRotation = baseRotation;
		_flip = flip;
	}

	void LateUpdate()
	{
		if (_target == null)
		{
			return;
		}
		Vector3 up = _baseRotation != null ? _baseRotation.up : Vector3.up;
		Vector3 direction = _target.position - transform.position;
		if (_flip)
		{
			direction = -direction;
		}
		if (direction.sqrMagnitude > 0f)
		{
			transform.rotation = Quaternion.LookRotation(direction, up);
		}
	}
}
