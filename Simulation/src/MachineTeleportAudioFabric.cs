/*
 * Plays Fabric sound events for machine teleport and destruction on a given target object.
 * PlayAudio is a coroutine that waits instantiateDelay seconds, then plays the robot sound for
 * robots, no sound for level 1, the kit sound for any other level up to 10, and the boss cube
 * sound above 10.
 */
using System.Collections;
using Fabric;
using UnityEngine;

public sealed class MachineTeleportAudioFabric : IMachineTeleportAudio
{
	public IEnumerator PlayAudio(float instantiateDelay, bool isRobot, int level, GameObject fabricTarget)
	{
		yield return new WaitForSeconds(instantiateDelay);
		if (isRobot)
		{
			EventManager.Instance.PostEvent("SP_TRANSPORT_ROBOT", EventAction.PlaySound, null, fabricTarget);
			yield break;
		}
		if (level != 1)
		{
			if (level <= 10)
			{
				EventManager.Instance.PostEvent("SP_TRANSPORT_KIT", EventAction.PlaySound, null, fabricTarget);
			}
			else
			{
				EventManager.Instance.PostEvent("SP_TRANSPORT_BOSSCUBE", EventAction.PlaySound, null, fabricTarget);
			}
		}
	}

	public void PlayDamagedCubeAudio(GameObject fabricTarget)
	{
		EventManager.Instance.PostEvent("SP_TELEPORT_DAMAGEDCUBE", EventAction.PlaySound, null, fabricTarget);
	}

	public void PlayExplodeRobotSound(GameObject fabricTarget)
	{
		EventManager.Instance.PostEvent("SP_DIE", EventAction.PlaySound, null, fabricTarget);
	}
}
