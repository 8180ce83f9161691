/*
 * Exposes one weapon's aiming result (target point, aim point, hit flag and hit body) as
 * properties that all read and write a single BodyState.
 */
using UnityEngine;

public class WeaponRaycast : MonoBehaviour
{
    internal BodyState hitInfo = new BodyState();

    public Vector3 targetPoint
    {
        get { return hitInfo.position; }
        set { hitInfo.position = value; }
    }

    /// <summary>
    /// The aim point is stored in the BodyState's velocity field.
    /// </summary>
    public Vector3 aimPoint
    {
        get { return hitInfo.velocity; }
        set { hitInfo.velocity = value; }
    }

    public bool hitSomething
    {
        get { return hitInfo.isActive; }
        set { hitInfo.isActive = value; }
    }

    public Rigidbody targetRigidbody
    {
        get { return hitInfo.body; }
        set { hitInfo.body = value; }
    }

    public virtual void SetMaxRange(float maxDistance)
    {
    }
}
