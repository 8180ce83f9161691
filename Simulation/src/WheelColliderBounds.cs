using UnityEngine;

/// <summary>
/// Bounds of a wheel collider: a disc of the wheel's diameter in the plane of its forward and up
/// axes, one radius thick along its axle (local x), rotated and made non-negative per axis; the
/// target is the wheel centre's offset from the cube transform found in its parents.
/// </summary>
internal sealed class WheelColliderBounds : IViewPositions
{
    public WheelColliderBounds(Collider collider)
    {
        WheelCollider wheelCollider = collider as WheelCollider;
        Transform component = collider.GetComponent<Transform>();
        Transform cubeTransform = GameObjectUtils.GetCubeTransformInParents(component);
        float diameter = 2f * wheelCollider.radius;
        Vector3 size = new Vector3(wheelCollider.radius, diameter, diameter);
        Vector3 lossyScale = component.lossyScale;
        for (int axis = 0; axis < 3; axis++)
        {
            size[axis] *= lossyScale[axis];
        }
        size = component.rotation * size;
        for (int axis = 0; axis < 3; axis++)
        {
            size[axis] = Mathf.Abs(size[axis]);
        }
        SetAnchorPosition(size);
        SetTargetPosition(component.TransformPoint(wheelCollider.center) - cubeTransform.position);
    }

    public Vector3 GetAnchorPosition()
    {
        return anchorPosition;
    }

    private void SetAnchorPosition(Vector3 value)
    {
        anchorPosition = value;
    }

    public Vector3 GetTargetPosition()
    {
        return targetPosition;
    }

    private void SetTargetPosition(Vector3 value)
    {
        targetPosition = value;
    }

    private Vector3 anchorPosition;
    private Vector3 targetPosition;
}
