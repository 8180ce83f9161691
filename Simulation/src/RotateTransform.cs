/*
 * Sets every target's local rotation to Rotation degrees about Axis each frame, in edit mode too,
 * so the angle is absolute rather than accumulated.
 */
using UnityEngine;

[ExecuteInEditMode]
public sealed class RotateTransform : MonoBehaviour
{
    public Transform[] TargetTransforms;
    public Vector3 Axis = Vector3.forward;
    public float Rotation;
    
    // Update is called once per frame
    private void Update()
    {
        // Every array entry must be assigned; a null element throws here.
        for (var i = 0; i < TargetTransforms.Length; i++)
        {
            TargetTransforms[i].localRotation = Quaternion.AngleAxis(Rotation, Axis);
        }
    }
}
