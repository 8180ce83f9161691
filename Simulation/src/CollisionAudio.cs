/*
 * Plays the machine's impact sound when it hits something harder than minImpactSpeed. The event
 * is set on the prefab; without one nothing is posted.
 */
using Fabric;
using UnityEngine;

internal sealed class CollisionAudio : MonoBehaviour
{
	public string impactEvent;

	public float minImpactSpeed = 3f;

	void OnCollisionEnter(Collision collision)
	{
		if (!string.IsNullOrEmpty(impactEvent) && GetComponent<Rigidbody>() != null && GetComponent<Rigidbody>().velocity.magnitude > minImpactSpeed)
		{
			EventManager.Instance.PostEvent(impactEvent, EventAction.PlaySound, null, gameObject);
		}
	}
}
