/*
 * Sits on a robot: queues the robot for the collision recovery check when it starts, reports the
 * robots it starts and stops touching, and moves the robot to the verified collision layer once
 * the check finds it clear.
 */
using Svelto.IoC;
using UnityEngine;

public class CubeCollisionCheckerComponent : MonoBehaviour
{
    [Inject]
    internal CollisionRecoveryEngine recoveryEngine { private get; set; }

    public int verifiedCollisionLayer;

    void Start()
    {
        recoveryEngine.EnqueueObject(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        ReportPair(collision, true);
    }

    void OnCollisionExit(Collision collision)
    {
        ReportPair(collision, false);
    }

    void ReportPair(Collision collision, bool touching)
    {
        var other = collision.collider.GetComponentInParent<CubeCollisionCheckerComponent>();
        if (other != null && other != this)
        {
            recoveryEngine.UpdateCollisionPair(gameObject, other.gameObject, touching);
        }
    }

    public void MoveToVerifiedCollisionLayer()
    {
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = verifiedCollisionLayer;
        }
    }
}
