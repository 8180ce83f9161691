using UnityEngine;

internal sealed class SphereColliderBounds : IViewPositions
{
  private Vector3 anchorPosition;
  private Vector3 targetPosition;

  /// <summary>
  /// The anchor is 0.6 of the sphere's world-space diameter, rotated and made non-negative per
  /// axis. The target is the collider's offset from the cube transform found in its parents.
  /// </summary>
  public SphereColliderBounds(Collider a)
  {
    // The `as` cast gives null for a non-sphere collider, so `component.radius` below then throws.
    SphereCollider component = a as SphereCollider;
    Transform component1 = a.GetComponent<Transform>();
    Vector3 point = GameObjectUtils.GetCubeTransformInParents(component1).position;
    float num = 2f * component.radius;
    Vector3 zero = Vector3.zero;
    for (int index = 0; index < 3; ++index)
      zero[index] = num * component1.lossyScale[index];
    // Rotating the scaled diameter and taking absolute values keeps each axis extent positive
    // whatever the orientation. For example, a 90 degree turn about Y swaps X and Z.
    Vector3 vector3 = component1.rotation * zero;
    for (int index = 0; index < 3; ++index)
      vector3[index] = Mathf.Abs(vector3[index]);
    this.SetAnchorPosition(vector3 * 0.6f);
    this.SetTargetPosition(component1.position - point);
  }

  public Vector3 GetAnchorPosition()
  {
    return this.anchorPosition;
  }

  private void SetAnchorPosition(Vector3 a)
  {
    this.anchorPosition = a;
  }

  public Vector3 GetTargetPosition()
  {
    return this.targetPosition;
  }

  private void SetTargetPosition(Vector3 a)
  {
    this.targetPosition = a;
  }
}
