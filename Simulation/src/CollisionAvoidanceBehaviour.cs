/*
 * Steers a body away from walls using eight trigger boxes that sit in front of it: four front
 * probes and four wider side probes placed at the corners of its outline. Each box carries a
 * CollisionNotifier, which reports overlaps back through NotifyCollision; the reports add up into
 * direction sums and counts. Tick resizes the boxes to match the current speed and clears those
 * sums, so DoWeAvoidCollision must run after the trigger callbacks and before the next Tick to see
 * any contacts. When the corner reports cancel out or are missing, forward raycasts supply a wall
 * or slope direction instead.
 */
using UnityEngine;

public sealed class CollisionAvoidanceBehaviour 
{
    BoxCollider[] _frontColliders;
    BoxCollider[] _sideColliders;
    Transform _transform;
    Rigidbody _rigidBody;

    Vector3 _frontSize;
    Vector3 _sideSize;
    Vector3 _directionData;

    int _numCollisions;

    Vector3 _collisionDirection;

    int _numSecondaryCollisions;
    Vector3 _secondaryCollisionDirection;

    float _triggerWidth;

    // parameters
    float _triggerHeight;
    float _sideColliderLength;

    // Peek range
    float _peekDistance;

    // Clamping
    float _distMin;
    float _distMax;

    // Layer mask used for collision detection
    int _obstructLayerMask;

    /// <summary>
    /// Builds one trigger box on its own child object, reset to the parent's local origin, and
    /// links a notifier back to this instance. The notifier copies _obstructLayerMask here, so the
    /// mask must be set before any corner is created.
    /// </summary>
    BoxCollider CreateCornerCollider(CornerDirection direction, Transform parent, bool isSecondaryCollider)
    {
        var cornerObj = new GameObject("COLLIDER_" + direction.ToString());
        cornerObj.transform.parent = parent;
        cornerObj.transform.localPosition = Vector3.zero;
        cornerObj.transform.localRotation = Quaternion.identity;

        cornerObj.layer = PhysicsLayers.LayerIndex16;
        
        var collider = cornerObj.AddComponent(typeof( BoxCollider )) as BoxCollider;
        collider.isTrigger = true;

        // added collision notifier component
        var collisionNotifier = cornerObj.AddComponent(typeof(CollisionNotifier)) as CollisionNotifier;
        collisionNotifier.collisionBehaviour = this;
        collisionNotifier.colliderDirection = direction;
        collisionNotifier.collisionLayerMask = _obstructLayerMask;
        collisionNotifier.isSecondaryCollider = isSecondaryCollider;

        return collider;
    }

    /// <summary>
    /// Call this at the end of each step: it refits the boxes for the next physics pass and
    /// discards the contacts that were just consumed.
    /// </summary>
    public void Tick(float dt)
    {
        UpdateCollidersSize();

        // Reset our collision notification structure.
        _numCollisions = 0;
        _numSecondaryCollisions = 0;
        _collisionDirection = Vector3.zero;
        _secondaryCollisionDirection = Vector3.zero;
    }
    public bool DoWeAvoidCollision(out Vector3 movementResponse, out Vector3 secondaryResponse)
    {
        if (_numCollisions > 0)
        {
            // Averages the corner directions. For example, hits at top-left (-1,1,0) and top-right
            // (1,1,0) add up to (0,2,0), which becomes (0,1,0). Opposite corners such as (-1,1,0)
            // and (1,-1,0) cancel to zero, and that case falls through to the raycast below.
            _collisionDirection /= _numCollisions;

            if ( _collisionDirection.sqrMagnitude < 0.001f )
            {
                _collisionDirection = GetWallAhead();
            }

            // Turn the velocity from world to local.
            var rotation = _transform.rotation;
            var localDirection = Quaternion.Inverse(rotation) * _rigidBody.velocity;

            // When the front probes (which face only in the direction of the character's forward direction) are carrying
            // no surface normal, we favor the character's forward direction as a wall.
            if (localDirection.z < 0.1f && _collisionDirection.z == 0)
            {
                _collisionDirection.z = 1.0f;
            }

            // Output the front wall normal
            movementResponse = -_collisionDirection;
            secondaryResponse = Vector3.zero;

            return true;
        }

        var slopeNormal = GetSlopeNormalAhead();

        // Only surfaces that are clearly sloped count. A normal y below 0.01 means a near-vertical
        // wall, and a y of 0.7 or above means ground flatter than roughly 45 degrees.
        if (slopeNormal.y > 0.01f && slopeNormal.y < 0.7f) // sloped surface ahead
        {
            _collisionDirection = -slopeNormal;
            movementResponse = -_collisionDirection;
            secondaryResponse = Vector3.zero;
            return true;
        }

        movementResponse = Vector3.zero;
        secondaryResponse = Vector3.zero;

        // A secondary response is produced only when no front probe reported. It is the plain
        // average of the side-probe directions.
        if ( _numSecondaryCollisions > 0 )
        {
            secondaryResponse = _secondaryCollisionDirection / _numSecondaryCollisions; 
        }
        

        return false;
    }

    /// <summary>
    /// Called from OnTriggerStay for every overlapping collider on every physics step. The counts
    /// can therefore exceed the number of boxes, which is why the results are averaged rather than
    /// summed.
    /// </summary>
    public void NotifyCollision(Vector3 collisionDirection, bool isSecondary)
    {
        if (!isSecondary)
        {
            ++_numCollisions;
            _collisionDirection += collisionDirection;
        }
        else
        {
            ++_numSecondaryCollisions;
            _secondaryCollisionDirection += collisionDirection;
        }
    }

    void UpdateCollidersSize()
    {
        // The probe depth follows the speed within the clamp range. For example, a speed of 12
        // with a minimum of 2 and a maximum of 8 gives a depth of 8.
        _frontSize.z = Mathf.Clamp(_rigidBody.velocity.magnitude, _distMin, _distMax);

        _sideSize.z = _frontSize.z;

        // Setting the centre at half the depth makes each box start at the origin and reach
        // forward by its full depth.
        _directionData.z = _frontSize.z * 0.5f;

        foreach (var collider in _frontColliders)
        {
            collider.size = _frontSize;
        }

        foreach (var collider in _sideColliders)
        {
            collider.size = _sideSize;
        }

        // The array order must match the corners the boxes were created for: 0 top-left, 1
        // top-right, 2 bottom-right, 3 bottom-left.
        _frontColliders[0].center = _directionData + new Vector3(-_triggerWidth, _triggerHeight, 0);
        _frontColliders[1].center = _directionData + new Vector3(_triggerWidth, _triggerHeight, 0);
        _frontColliders[2].center = _directionData + new Vector3(_triggerWidth, -_triggerHeight, 0);
        _frontColliders[3].center = _directionData + new Vector3(-_triggerWidth, -_triggerHeight, 0);

        // Only the sideways offset is scaled by _sideColliderLength, not the forward offset. This
        // pushes the side boxes further out while keeping the same depth.
        _sideColliders[0].center = _directionData + new Vector3(-_triggerWidth, _triggerHeight, 0) * _sideColliderLength; // (left top corner)
        _sideColliders[1].center = _directionData + new Vector3(_triggerWidth, _triggerHeight, 0) * _sideColliderLength;  // (right top corner)
        _sideColliders[2].center = _directionData + new Vector3(_triggerWidth, -_triggerHeight, 0) * _sideColliderLength;  // (right bottom corner)
        _sideColliders[3].center = _directionData + new Vector3(-_triggerWidth, -_triggerHeight, 0) * _sideColliderLength; // (left bottom corner)
    }

    Vector3 GetWallAhead()
    {
        var input = new RaycastHit();

        // Looks past the end of the boxes by _peekDistance. The result is flipped so that it
        // points into the wall, matching the sign convention of the corner reports.
        var probeDistance = _frontSize.z + _peekDistance;

        // front raycast
        var collides = Physics.Raycast( _transform.position, _transform.forward, out input, probeDistance, _obstructLayerMask ); 
        if ( collides )
        {
            return -input.normal;
        }

        return Vector3.zero;
    }

    Vector3 GetSlopeNormalAhead()
    {
        var input = new RaycastHit();

        // horizontal forward direction
        var flatForward = _transform.forward;
        flatForward.y = 0f;

        var probeDistance = _frontSize.z + _peekDistance;

        // Flattens the ray onto the horizontal plane and tests only layer 14, which is separate
        // from the obstruction mask used elsewhere.
        var collides = Physics.Raycast( _transform.position, flatForward, out input, probeDistance, 1 << PhysicsLayers.LayerIndex14 );
        if ( collides )
        {
            return input.normal;
        }

        return Vector3.zero;
    }
}
