/*
 * Removes an AI machine from the spawn service when its lifetime runs out or when it has stayed in
 * one place too long. Lifetime only counts down while the machine is not paused, and the stuck
 * check is skipped while it sees the player.
 */
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

namespace Simulation.SinglePlayer
{
	public sealed class RemoveAIAfterDelay : MonoBehaviour
	{
		private List<Vector3> posHistory = new List<Vector3>();
		private float secondCountdown = 1f;
		private Transform T;
		[Inject]
		internal MachineSpawnService aiManager { private get; set; }

		public float totalLifeTime { private get; set; }
		public float respawnAfterStuck { private get; set; }
		public float respawnDistance { private get; set; }
		public AIMind mind { private get; set; }

		void Start()
		{
			T = this.transform;
			
			// Squared once so it can be compared with sqrMagnitude without a square root.
			respawnDistance = respawnDistance * respawnDistance;
		}

		private void Update()
		{
			if(mind.isPaused)
			{
				return;
			}

			totalLifeTime -= Time.deltaTime;

			if(totalLifeTime < 0f)
				RemoveThisAI();
		}

		private void LateUpdate()
		{
			CheckHaveWeMoved();
		}

		private void CheckHaveWeMoved()
		{
			secondCountdown -= Time.deltaTime;
			//	Every second we check to see if we've actually moved anywhere.
			//	If we haven't moved for a given amount of time then this AI is stuck in a hole
			//	and will be removed and a new AI will spawn.
			if(secondCountdown < 0f && !mind.IsPlayerFound()) 
			{
				secondCountdown = 1f;
				// One position is sampled per second, so this is the number of seconds of history.
				// With 5, the machine is removed when none of the last 5 samples lies farther than
				// respawnDistance from where it stands now.
				int countToCheck = (int)respawnAfterStuck;
				Vector3 pos = T.position;
				posHistory.Add(pos);

				//	Remove the oldest recorded position
				if(posHistory.Count > countToCheck) 
				{
					posHistory.RemoveAt(0);
				}

				//	Check if we have moved from our oldest position
				//	Only begin checking if we have enough data
				if(posHistory.Count >= countToCheck) 
				{
					//	Returns as soon as we find a position that shows we have moved
					foreach(var historicPos in posHistory) 
					{
						if((pos - historicPos).sqrMagnitude > respawnDistance) 
						{
							return;
						}
					}

					//	We didn't move in the given amount of time and must be stuck
					RemoveThisAI();
				}
			}
		}

		private void RemoveThisAI()
		{
			aiManager.RemoveMachine(mind);
			DestroyObject(this);
		}
	}
}
