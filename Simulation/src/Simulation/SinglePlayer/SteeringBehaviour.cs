/*
 * Steers an AI machine along its path: follows the current path node, moves on to the next node
 * once within the node's radius, and turns toward a seen threat until the shooting cooldown runs
 * out. It steers the machine's centre of mass (where its cubes are) and hands the goal to the
 * machine's steering model, which the driver asks for the angle and distance to it. Direction is
 * in the machine's local space (x sideways, z forward), as the driver reads it: the side the goal
 * lies on and whether it lies ahead, each a whole 1 or -1, as the player's keys give them.
 */
using UnityEngine;

namespace Simulation.SinglePlayer
{
	internal sealed class SteeringBehaviour
	{
		private readonly Transform _transform;
		private readonly float _maxSpeed;
		private readonly AiSteeringDriver _driver;
		private readonly AiSteeringModel _model;
		private PathNode _target;
		private Vector3 _threatPosition;
		private float _threatTimeLeft;
		private float _cooldown;

		public SteeringBehaviour(Transform transform, float maxSpeed, AiSteeringDriver driver)
		{
			_transform = transform;
			_maxSpeed = maxSpeed;
			_driver = driver;
			_model = AiSteeringModel.Of(transform);
			HoverHeight = Terrain.activeTerrain != null ? transform.position.y - Terrain.activeTerrain.SampleHeight(transform.position) : 0f;
		}

		public Vector3 Direction { get; private set; }

		public float HoverHeight { get; private set; }

		public PathNode GetTarget()
		{
			return _target;
		}

		public void SetTarget(PathNode target)
		{
			_target = target;
		}

		public bool IsTargetValid()
		{
			return _target != null;
		}

		public float GetSpeed()
		{
			return _maxSpeed;
		}

		public void SetThreatPosition(Vector3 threatPosition)
		{
			_threatPosition = threatPosition;
			_threatTimeLeft = _cooldown;
		}

		public void SetCooldown(float cooldown)
		{
			_cooldown = cooldown;
			if (_threatTimeLeft > cooldown) _threatTimeLeft = cooldown;
		}

		public void Update(float dT)
		{
			Vector3 centre = _model.Centre;
			if (_target != null && (_target.position - centre).sqrMagnitude <= _target.DestinationRadius * _target.DestinationRadius)
			{
				_target = _target.NextNode;
			}

			_threatTimeLeft -= dT;
			Vector3 goal;
			if (_threatTimeLeft > 0f)
			{
				goal = _threatPosition;
			}
			else if (_target != null)
			{
				goal = _target.position;
			}
			else
			{
				Direction = Vector3.zero;
				return;
			}

			_model.SetGoal(goal);
			Vector3 local = _transform.InverseTransformDirection(goal - centre);
			local.y = 0f;
			// The driver hands x to the machine's turn axis, which a track takes as the share of its
			// widest turn (MoveTracker.UpdateSteerPoint): a fraction would spin it about its centre.
			Direction = local.sqrMagnitude > 0f ? new Vector3(Mathf.Sign(local.x), 0f, Mathf.Sign(local.z)) : Vector3.zero;
		}
	}
}
