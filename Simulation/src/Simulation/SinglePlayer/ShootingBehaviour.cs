/*
 * Fires the AI's weapon in a repeating cycle of three seconds on and seven off, or constantly when
 * accurate. It aims at the target with a random spread that widens with distance.
 */
using Simulation;
using UnityEngine;

namespace Simulation.SinglePlayer
{
	[System.Serializable]
	public sealed class ShootingBehaviour
	{
		private const float lockDuration = 3f;
		private const float reloadTime = 7f;

		public bool accurateAI;
		public bool aiFires = true;
		
		private Transform _thisTransform;
		private AIInputWrapper _inputWrapper;
		private AIWeaponRaycast _weaponRaycast;

		private float _tanAccuracyRange;
		private float _timer;

		public ShootingBehaviour(Transform thisT, AIInputWrapper input, AIWeaponRaycast weaponRaycast, float targetAccuracyCone)
		{
			_thisTransform = thisT;
			_inputWrapper = input;
			_weaponRaycast = weaponRaycast;
			_tanAccuracyRange = (Mathf.Tan(targetAccuracyCone * Mathf.Deg2Rad));
		}

		public void Tick(float dT) 
		{
			// Fire is cleared every frame, so ShootAt must be called each frame for firing to
			// continue.
			_inputWrapper.fire1 = 0f;
			_timer += dT;
		}

		public void ShootAt(Vector3 target)
		{
			if(aiFires == false)
				return;

			/// if this is called it means that we found
			/// an enemy and want to shoot, shoot if the timer is not bigger
			/// than release it means that we want to shoot 3seconds and let go for 7
			if(_timer % (lockDuration + reloadTime) <= lockDuration || accurateAI)
			{
				_inputWrapper.fire1 = 1;
				if(accurateAI)
				{
					_weaponRaycast.aimPoint = target;
				}
				else
				{
					float aimDistance = Vector3.Distance(target, _thisTransform.position);
					// The offset grows with distance by the tangent of the cone. A 5 degree cone
					// at 100 units gives up to about 8.7 on each axis.
					float accuracyOffset = aimDistance * _tanAccuracyRange;
					if(aimDistance > 0)
					{
						target +=
						new Vector3(Random.Range(-accuracyOffset, accuracyOffset),
									Random.Range(-accuracyOffset, accuracyOffset),
									Random.Range(-accuracyOffset, accuracyOffset)
									);
					}
					_weaponRaycast.aimPoint = target;
				}
			}
		}
	}
}
