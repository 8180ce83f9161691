using System.Runtime.CompilerServices;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What an AI chassis steers by: the point it steers to (the goal its AI's steering behaviour hands
/// it, else its waypoint, the next one once it is within range), the signed distance to it along the
/// chassis' forward axis (negative when it lies behind), and the angle to it as a ratio of a half
/// turn, both from the chassis' centre of mass (a robot's body sits at its grid's origin, away from
/// its cubes).
/// </summary>
internal sealed class AiSteeringModel
{
    const float STEERING_THRESHOLD = 0.5f;
    // A chassis on wheels turns only while it rolls, so it drives on whenever it turns.
    const float FORWARD_TOLERANCE = 0f;

    // the models by their chassis, where the chassis' steering behaviour finds the one it hands its goal
    static readonly ConditionalWeakTable<Transform, AiSteeringModel> _models = new ConditionalWeakTable<Transform, AiSteeringModel>();

    readonly Transform _owner;
    readonly Rigidbody _body;
    readonly FasterList<Transform> _waypoints;
    readonly float _speed;
    readonly float _range;
    int _waypointIndex;
    bool _hasGoal;
    Vector3 _goal;

    internal AiSteeringModel(GameObject owner, FasterList<Transform> waypoints, float speed, float range)
    {
        _owner = owner.transform;
        _body = owner.GetComponent<Rigidbody>();
        _waypoints = waypoints;
        _speed = speed;
        _range = range;
        _models.AddOrUpdate(_owner, this);
    }

    /// <summary>
    /// The model of the chassis, or null.
    /// </summary>
    internal static AiSteeringModel Of(Transform owner)
    {
        AiSteeringModel model;
        return _models.TryGetValue(owner, out model) ? model : null;
    }

    public Vector3 TargetPosition
    {
        get
        {
            if (_hasGoal)
            {
                return _goal;
            }
            if (_waypoints.Count == 0)
            {
                return Centre;
            }
            // Moves on to the next waypoint, wrapping round, once the current one is within range.
            if ((_waypoints[_waypointIndex].position - Centre).magnitude < _range)
            {
                _waypointIndex = (_waypointIndex + 1) % _waypoints.Count;
            }
            return _waypoints[_waypointIndex].position;
        }
    }

    /// <summary>
    /// The chassis' centre of mass, which it steers from.
    /// </summary>
    internal Vector3 Centre
    {
        get { return _body != null ? _body.worldCenterOfMass : _owner.position; }
    }

    /// <summary>
    /// The point the AI steers to from now on.
    /// </summary>
    internal void SetGoal(Vector3 goal)
    {
        _goal = goal;
        _hasGoal = true;
    }

    public float GetSpeed()
    {
        return _speed;
    }

    public float GetRemainingDistance()
    {
        return Vector3.Dot(TargetPosition - Centre, _owner.forward);
    }

    public float GetAngleRatio()
    {
        Vector3 toTarget = TargetPosition - Centre;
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
