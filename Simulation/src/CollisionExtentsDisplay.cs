/*
 * Draws a small gizmo sphere for each grid key that has chunk data, placing the sphere in the
 * body's frame by rotating the key's world offset and adding the body's position.
 */
using UnityEngine;

public class CollisionExtentsDisplay : MonoBehaviour
{
#pragma warning disable 649

    internal IWorldGrid map;

    public bool showExtents = false;

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Draw(Byte3 key)
    {
        // Keys without chunk data draw nothing.
        var extents = map.GetChunkData(key);
        if (extents != null)
        {            
            var position = rb.position +
                rb.rotation * VoxelMath.ToWorldPosition(key, TargetType.Player);            

            Gizmos.DrawSphere(position, 0.08f);
        }                
    }
}
