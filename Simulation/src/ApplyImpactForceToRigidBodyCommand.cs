/*
 * Stores a rigidbody, direction, force and world position at construction. When executed, it
 * applies a single impulse at that position.
 */
using UnityEngine;

public sealed class ApplyImpactForceToRigidBodyCommand: Svelto.Command.ICommand
{
    public ApplyImpactForceToRigidBodyCommand(Rigidbody targetBody, Vector3 direction, float force, Vector3 position)
    {
        _targetBody = targetBody;
        _direction = direction;
        _force = force;
        _position = position;
    }

    public void Execute()
    {
        // Unity's null check also treats a destroyed body as null, so a body removed after
        // construction is skipped.
        if (_targetBody != null)
        {
            // Normalising makes force alone set the size: direction (0,0,5) with force 2 gives
            // impulse (0,0,2). A zero direction normalises to zero.
            _targetBody.AddForceAtPosition(_direction.normalized * _force, _position,
                                           ForceMode.Impulse);
        }
    }

    private Rigidbody _targetBody;

    private Vector3 _direction;

    private float _force;

    private Vector3 _position;
}
