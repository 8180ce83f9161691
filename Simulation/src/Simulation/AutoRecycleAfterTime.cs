/*
 * Once timeToRecycle seconds of active frames pass, returns the object to the injected pool,
 * resets its rotation and deactivates it.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	sealed class AutoRecycleAfterTime: MonoBehaviour
	{
		[Inject]internal GameObjectPool gameObjectPool
		{
			get; set;
		}
		
		void Update()
		{
			this._timer += Time.deltaTime;
			
			if (this._timer >= this.timeToRecycle)
			{
				this.gameObjectPool.Recycle(this.gameObject, ResourceStrings.Lookup(-700083739));
	
				// Resetting makes each reuse wait the full interval, which is 5 seconds by
				// default.
				this._timer = 0;
	
				this.transform.rotation = Quaternion.Euler(Vector3.zero);
				this.gameObject.SetActive(false);
			}
		}
		
		[SerializeField]private Collider colliderToDisable;
		[SerializeField]private float         timeToRecycle = 5.0f;
		float                                 _timer;
	}
}
