using UnityEngine;

internal sealed class ColliderBounds2 : IViewPositions
{
    public ColliderBounds2(Collider zoneCollider)
    {
        CapsuleCollider capsuleCollider = zoneCollider as CapsuleCollider;
        Transform component = zoneCollider.GetComponent<Transform>();
        Transform cubeTransform = GameObjectUtils.GetCubeTransformInParents(component);
        Vector3 lossyScale = component.lossyScale;
        float diameter = 2f * capsuleCollider.radius;
        Vector3 size = Vector3.zero;
        Vector3 offset = Vector3.zero;
        for (int axis = 0; axis < 3; axis++)
        {
            if (axis == capsuleCollider.direction)
            {
                size[axis] = Mathf.Max(capsuleCollider.height, diameter) * 0.75f;
            }
            else
            {
                size[axis] = diameter * 0.95f;
            }
            size[axis] *= lossyScale[axis];
            offset[axis] = component.position[axis] - cubeTransform.position[axis] + capsuleCollider.center[axis] * lossyScale[axis];
        }
        size = (component.rotation * size);
        for (int axis = 0; axis < 3; axis++)
        {
            size[axis] = Mathf.Abs(size[axis]);
        }
        SetAnchorPosition(size);
        SetTargetPosition(offset);
    }

    // Methods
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
