using UnityEngine;

/// <summary>
/// Decides each call whether the player is visible from this transform. Once seen, the player stays
/// visible until out of range.
/// </summary>
sealed class PlayerSightSensor
{
    public PlayerSightSensor(Transform transform, RigidbodyRegistry rigidbodies, TargetRegistry targets, TargetHierarchyMap hierarchy, MovementSettings2 settings)
    {
        sensorTransform = transform;
        rigidbodyRegistry = rigidbodies;
        targetRegistry = targets;
        hierarchyMap = hierarchy;
        sightSettings = settings;

        // Dot-product threshold: with MaxAngle 60, cos gives 0.5, so targets more than 60 degrees
        // off forward fail.
        minDot = Mathf.Cos(sightSettings.MaxAngle * Mathf.Deg2Rad);

        // The ray stops on obstacles or the player's layer, so hitting the player first means a
        // clear line of sight.
        sightMask = PhysicsLayers.ObstacleMask | (1 << PhysicsLayers.LocalPlayerLayer);
    }

    public Vector3 GetTargetPosition()
    {
        return targetPosition;
    }

    void SetTargetPosition(Vector3 position)
    {
        targetPosition = position;
    }

    public void ForceAlert()
    {
        forceAlert = true;
    }

    public bool IsPlayerVisible()
    {
        // The player's rigidbody is looked up lazily and cached; until the registry is ready, the
        // player counts as not visible.
        if (targetBody == null)
        {
            if (targetRegistry.IsReady())
            {
                int targetEntity = hierarchyMap.GetStored(TargetType.Player, targetRegistry.GetPlayerId());
                targetBody = rigidbodyRegistry.Get(TargetType.Player, targetEntity);
            }
            else
                return false;
        }

        SetTargetPosition(targetBody.worldCenterOfMass);

        // Squared distance is compared against Speed squared, which avoids a square root. Speed
        // also serves as the ray length.
        float distanceFromTarget = (GetTargetPosition() - sensorTransform.position).sqrMagnitude;

        if (distanceFromTarget < sightSettings.Speed * sightSettings.Speed)
        {
            // Angle and raycast checks run only while not yet visible; a visible target stays
            // visible while in range.
            if (isVisible == false)
            {
                if (forceAlert == true)
                    isVisible = true;
                else
                {
                    Vector3 directionToTarget = (GetTargetPosition() - sensorTransform.position).normalized;

                    float angle = Vector3.Dot(directionToTarget, sensorTransform.forward);

                    if (angle > minDot)
                    {
                        // With IsEnabled off, facing alone is enough and no raycast is done.
                        if (sightSettings.IsEnabled == false)
                            isVisible = true;
                        else
                        {
                            isVisible = false;

                            if (Physics.Raycast(sensorTransform.position, directionToTarget, out RaycastHit raycastHit, sightSettings.Speed, sightMask))
                            {
                                isVisible = raycastHit.collider.gameObject.layer == PhysicsLayers.LocalPlayerLayer;
                            }
                        }
                    }
                }
            }
        }
        else
            isVisible = false;

        // A forced alert applies to one call only.
        forceAlert = false;

        return isVisible;
    }

    Vector3 targetPosition;

    Transform sensorTransform;

    Rigidbody targetBody;

    readonly RigidbodyRegistry rigidbodyRegistry;

    readonly TargetRegistry targetRegistry;

    readonly TargetHierarchyMap hierarchyMap;

    readonly MovementSettings2 sightSettings;

    float minDot = Mathf.PI;

    int sightMask;

    bool isVisible;
    bool forceAlert;
}
