using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What an AI chassis steers by: the waypoint it drives to (the next one once it is within range),
/// the signed distance to it along the chassis' forward axis (negative when it lies behind), and
/// the angle to it as a ratio of a half turn.
/// </summary>
internal sealed class AiSteeringModel
{
    const float STEERING_THRESHOLD = 0.5f;
    const float FORWARD_TOLERANCE = 0.4f;

    readonly Transform _owner;
    readonly FasterList<Transform> _waypoints;
    readonly float _speed;
    readonly float _range;
    int _waypointIndex;

    internal AiSteeringModel(GameObject owner, FasterList<Transform> waypoints, float speed, float range)
    {
        _owner = owner.transform;
        _waypoints = waypoints;
        _speed = speed;
        _range = range;
    }

    public Vector3 TargetPosition
    {
        get
        {
            if (_waypoints.Count == 0)
            {
                return _owner.position;
            }
            // Moves on to the next waypoint, wrapping round, once the current one is within range.
            if ((_waypoints[_waypointIndex].position - _owner.position).magnitude < _range)
            {
                _waypointIndex = (_waypointIndex + 1) % _waypoints.Count;
            }
            return _waypoints[_waypointIndex].position;
        }
    }

    public float GetSpeed()
    {
        return _speed;
    }

    public float GetRemainingDistance()
    {
        return Vector3.Dot(TargetPosition - _owner.position, _owner.forward);
    }

    public float GetAngleRatio()
    {
        Vector3 toTarget = TargetPosition - _owner.position;
        toTarget.y = 0f;
        Vector3 forward = _owner.forward;
        forward.y = 0f;
        return Vector3.Angle(forward, toTarget) / 180f;
    }

    public float GetSteeringThreshold()
    {
        return STEERING_THRESHOLD;
    }

    public float GetForwardTolerance()
    {
        return FORWARD_TOLERANCE;
    }
}
