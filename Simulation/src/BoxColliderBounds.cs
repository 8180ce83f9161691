using UnityEngine;

/// <summary>
/// Bounds of a box collider: the anchor is the box's world-space size, rotated and made
/// non-negative per axis; the target is the box centre's offset from the cube transform found in
/// its parents.
/// </summary>
internal sealed class BoxColliderBounds : IViewPositions
{
    public BoxColliderBounds(Collider collider)
    {
        BoxCollider boxCollider = collider as BoxCollider;
        Transform component = collider.GetComponent<Transform>();
        Transform cubeTransform = GameObjectUtils.GetCubeTransformInParents(component);
        Vector3 lossyScale = component.lossyScale;
        Vector3 size = Vector3.zero;
        Vector3 center = Vector3.zero;
        for (int axis = 0; axis < 3; axis++)
        {
            size[axis] = boxCollider.size[axis] * lossyScale[axis];
            center[axis] = boxCollider.center[axis] * lossyScale[axis];
        }
        size = component.rotation * size;
        for (int axis = 0; axis < 3; axis++)
        {
            size[axis] = Mathf.Abs(size[axis]);
        }
        SetAnchorPosition(size);
        SetTargetPosition(component.position + component.rotation * center - cubeTransform.position);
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
