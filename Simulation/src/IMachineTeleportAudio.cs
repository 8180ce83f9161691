/*
 * Plays teleport audio as a coroutine, plus damaged-cube and explosion sounds on a given object.
 */
using System.Collections;
using UnityEngine;

public interface IMachineTeleportAudio
{
	IEnumerator PlayAudio(float p0, bool p1, int p2, GameObject p3);

	void PlayDamagedCubeAudio(GameObject p0);

	void PlayExplodeRobotSound(GameObject p0);
}
