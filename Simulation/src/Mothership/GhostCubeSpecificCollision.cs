/*
 * Keeps one of two collider objects active: the regular set from Awake, the ghost set after
 * SwitchToGhostCubeColliders, which has no reverse call.
 */
using UnityEngine;

namespace Mothership
{
	public class GhostCubeSpecificCollision : MonoBehaviour
	{
		public GameObject regularColliders;
		public GameObject ghostCubeColliders;
		void Awake()
		{
			regularColliders.SetActive(true);
			ghostCubeColliders.SetActive(false);
		}

		public void SwitchToGhostCubeColliders()
		{
			ghostCubeColliders.SetActive(true);
			regularColliders.SetActive(false);
		}

	}
}
