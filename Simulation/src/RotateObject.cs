/*
 * Spins this transform every frame by rotationVector, read as degrees per second on each axis and
 * scaled by frame time.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public Vector3 rotationVector;
	
    private void Update()
    {
        transform.Rotate(rotationVector.x * Time.deltaTime, rotationVector.y * Time.deltaTime, rotationVector.z * Time.deltaTime);
    }
}
