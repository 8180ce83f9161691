/*
 * Each physics step, casts a ray from the screen centre through the main camera and stores the hit
 * with the cube it resolves to.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
	public sealed class CubeRaycaster : MonoBehaviour 
	{
		#region member fields
		private int _rcLayer;
		#endregion

		#region injected fields
		[Inject]
		internal RaycastResultStore raycastInfo
		{
			private get;
			set;
		}
		
		[Inject]
		internal IWorldGrid machineMap
		{
			private get;
			set;
		}
		#endregion

		#region MonoBehaviour implementation
		void Awake()
		{
			// Only colliders on these four layers can be hit.
			_rcLayer = 1 << PhysicsLayers.LayerIndex8 | 
						1 << PhysicsLayers.LayerIndex9 |
						1 << PhysicsLayers.LayerIndex1 |
						1 << PhysicsLayers.LayerIndex22;
		}
		
		void FixedUpdate()
		{
			//center of the screen for the raycast
			Vector3 screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			
			Ray ray = Camera.main.ScreenPointToRay(screenCenter);

			Cube result = null;
			RaycastHit hit;
			
			// Range is 20 units; hits without a rigidbody leave the result null.
			if (Physics.Raycast(ray, out hit, 20.0f, _rcLayer) == true && hit.rigidbody != null)
			{
				
				// The rigidbody position is mapped to a grid cell, whose owner cube becomes the
				// result.
				PlacementInfo placement = machineMap.GetChunkData(VoxelMath.ToGridCell(hit.rigidbody.position, TargetType.Player));

				if (placement != null)
				{
					result = placement.GetOwner();
				}
			}

			// Stored every step, with a null cube on a miss, so no stale target remains.
			raycastInfo.SetHit(hit, result);
		}
		#endregion
		
	}
}
