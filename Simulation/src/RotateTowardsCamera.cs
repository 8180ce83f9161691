/*
 * Every frame, points the object along its rotated localForward and passes the direction to the
 * main camera as the up hint for LookAt.
 */
using UnityEngine;

public class RotateTowardsCamera : MonoBehaviour
{
    public Vector3 localForward = Vector3.forward;

    private Transform _t;
    private Transform _mainCamera;
    
    private void Awake()
    {
        _t = transform;
    }
    
    private void OnEnable()
    {
        // The main camera is looked up on each enable; with no MainCamera-tagged camera this line
        // throws.
        _mainCamera = Camera.main.transform;
    }
    
    private void Update()
    {
        var position = _t.position;
        var targetPosition = position + _t.rotation * localForward;
        var lookRotation = _mainCamera.position - position;
        _t.LookAt(targetPosition, lookRotation);
    }
}
