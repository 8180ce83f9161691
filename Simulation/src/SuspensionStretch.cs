/*
 * Stretches a suspension arm along its forward axis so it reaches its target: the length at
 * InitialiseStretch is scale 1.
 */
using UnityEngine;

internal sealed class SuspensionStretch : MonoBehaviour
{
	Transform _target;

	float _restLength;

	Vector3 _restScale;

	public void InitialiseStretch(Transform target)
	{
		_target = target;
		_restScale = transform.localScale;
		_restLength = target != null ? Vector3.Distance(transform.position, target.position) : 0f;
	}

	void LateUpdate()
	{
		if (_target == null || _restLength <= 0f)
		{
			return;
		}
		Vector3 scale = _restScale;
		scale.z *= Vector3.Distance(transform.position, _target.position) / _restLength;
		transform.localScale = scale;
	}
}
