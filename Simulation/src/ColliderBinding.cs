using UnityEngine;

struct ColliderBinding
{
    public GameObject GameObject;
    public IHierarchyNode Owner;
    public BoxCollider Collider;

    /// <summary>
    /// GameObject is taken from the collider, so the collider must not be null.
    /// </summary>
    public ColliderBinding(IHierarchyNode owner, BoxCollider collider)
    {
        GameObject = collider.gameObject;
        Owner = owner;
        Collider = collider;
    }
}
