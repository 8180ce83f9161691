/*
 * Moves a machine straight toward its current steering target in fixed steps, only while the
 * visibility toggle reports paused. It sets the rigidbody position and rotation directly instead
 * of applying forces. Each step's height comes from the active terrain plus the steering hover
 * height, so the machine follows the ground without physics.
 */
using UnityEngine;

namespace Simulation.SinglePlayer
{
	public sealed class KinematicAIController : MonoBehaviour
	{
		private const int UPDATE_EVERY_X_FRAMES = 1;

		private Transform T;
		private Rigidbody RB;
		private float _speedScale;

		private SteeringBehaviour _steering;

		private ToggleKinematicOnVisibility _toggleKinematicForVisiblity;

		//extras
		private static int totalTurn = 0;
		private int myTurn;

		public bool isPaused { get { return _toggleKinematicForVisiblity.isPaused; } }

		private void Awake()
		{
			T = this.transform;
			RB = GetComponent<Rigidbody>();

			myTurn = totalTurn;
			totalTurn++;
		}

		/// <summary>
		/// Should be created and initialized by the AIManager
		/// </summary>
		internal void Initialise(ToggleKinematicOnVisibility toggleKinematicOnVis, SteeringBehaviour steer, KinematicAIInfo info)
		{
			_speedScale = info.speedScale;
			_steering = steer;
			_toggleKinematicForVisiblity = toggleKinematicOnVis;
		}

		private void FixedUpdate() 
		{
			// With an interval of one, an instance whose count starts at zero skips only its first
			// step and then moves every step.
			if(myTurn >= UPDATE_EVERY_X_FRAMES)
			{
				if(isPaused)
				{
					MoveTowardsWayPoint();
				}

				myTurn = 0;
			}

			myTurn++;
		}

		/// <summary>
		/// Move the AI towards the target position
		/// Implemented. Using waypoint system approach
		/// </summary>
		private void MoveTowardsWayPoint()
		{
			if (_steering.IsTargetValid())
			{
				//calc direction
				Vector3 direction = _steering.GetTarget().position - T.position;
				// The step is scaled back up by the interval and capped at the node's radius. For
				// example, speed 20, scale 0.25 and a 0.02 step give 0.1 units.
				float speed = Mathf.Min(_steering.GetSpeed() * _speedScale * Time.fixedDeltaTime * UPDATE_EVERY_X_FRAMES, _steering.GetTarget().DestinationRadius);

				Vector3 newPos = T.position + direction.normalized * speed;

				if (Terrain.activeTerrain != null)
				{
					newPos.y = Terrain.activeTerrain.SampleHeight(newPos) + _steering.HoverHeight;

					if(RB != null)
					{
						RB.position = newPos;

						RB.rotation = Quaternion.LookRotation(direction);
					}
				}
			}
		}
	}

	[System.Serializable]
	public sealed class KinematicAIInfo
	{
		public float speedScale = 1f / 4f;
	}
}
