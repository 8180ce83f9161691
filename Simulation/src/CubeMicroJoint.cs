/*
 * Runs once in Start: the hinge's connected body is found before reparenting, because the search
 * walks up from the original parent.
 */
using UnityEngine;

/// <summary>
/// Component for a cube microjoint.
/// Connects itself to the nearest parent rigidbody using a hinge.
/// Moves itself under the parent rigidbody object if one exists.
/// </summary>
public sealed class CubeMicroJoint : MonoBehaviour
{
    private CubeInstance _mainCube;
    private HingeJoint _hingeJoint;

    private void Start()
    {
        // The search begins at the parent, so a rigidbody on this object itself is never chosen.
        var parentRB = GetConnectedRB(transform.parent);
        _hingeJoint = GetComponent<HingeJoint>();
        FindMainCube();
        // If no ancestor has a rigidbody this is null, and Unity anchors the hinge to world space.
        _hingeJoint.connectedBody = parentRB;

        var anchor = GameObjectUtils.GetParentRigidbodyObject(transform.parent);
        if (anchor != null){
            transform.parent = anchor.transform;
        }
    }

    private Rigidbody GetConnectedRB(Transform transform)
    {
        // The parameter shadows the component's own transform.
        while(transform != null){
            if(transform.GetComponent<Rigidbody>() != null){
                return transform.GetComponent<Rigidbody>();
            }
            transform = transform.parent;
        }
        return null;
    }

    private void FindMainCube()
    {
        // Stops at the nearest CubeInstance, which may be on this object itself.
        for (var t = transform; t != null && _mainCube == null; t = t.parent)
        {
            _mainCube = t.GetComponent<CubeInstance>();
        }
    }
}
