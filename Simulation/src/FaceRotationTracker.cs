using UnityEngine;

internal sealed class FaceRotationTracker
{
	public bool isAnimating;
	public float rotationSpeed;
	public float targetAngle;
	public bool isSnapped;
	public bool isGrounded;
	public bool isFlipped;
	private CubeFace _currentFace;
	private bool _isHeld;
	private float _holdStartTime;
	private float _holdDuration;
	private bool _isFrontOrBackFace;
	public Vector3 pivotPoint = Vector3.zero;
	public float scaleFactor = 1f;
	public Vector3 offsetPosition = Vector3.zero;
	public Vector3 originPosition = Vector3.zero;
	public Vector3 targetPosition = Vector3.zero;
	public Vector3 velocity = Vector3.zero;
	public float speed;

	public FaceRotationTracker(Transform transform, float holdDuration)
	{
		originPosition = transform.position;
		_holdDuration = holdDuration;
	}

	public bool IsFrontOrBackFace()
	{
		return _isFrontOrBackFace;
	}

	private void SetFrontOrBackFace(bool value)
	{
		_isFrontOrBackFace = value;
	}

	public CubeFace GetCurrentFace()
	{
		return _currentFace;
	}

	public void SetCurrentFace(CubeFace face)
	{
		_currentFace = face;
		SetFrontOrBackFace(_currentFace == CubeFace.Front || _currentFace == CubeFace.Back);
	}

	public bool IsHeld()
	{
		return _isHeld;
	}

	public void SetHeld(bool held)
	{
		if (held && !_isHeld)
		{
			_holdStartTime = Time.time;
		}
		_isHeld = held;
	}

	public bool IsHoldExpired()
	{
		return _isHeld && Time.time - _holdStartTime > _holdDuration;
	}
}
