/*
 * Spins its object around a local axis at a set number of degrees per second, caching its
 * transform in Awake.
 */
using UnityEngine;

public class ContinuousRotation : MonoBehaviour
{
	public Vector3 Axis = Vector3.up;
	public float DegreesPerSecondRotation = 30.0f;
	
	Transform T;
	
	void Awake()
	{
		T = transform;
	}
	
	void Update()
	{
		// Scaling by frame time keeps the spin speed the same at any frame rate.
		T.Rotate(Axis, DegreesPerSecondRotation * Time.deltaTime, Space.Self);
	}
}
