/*
 * Silent teleport-audio implementation: both Play methods do nothing, and PlayAudio yields an
 * enumerator that ends at once.
 */
using System.Collections;
using UnityEngine;

internal sealed class MachineTeleportAudioPlayer : IMachineTeleportAudio
{
    public IEnumerator PlayAudio(float duration, bool isFadingIn, int id, GameObject target)
    {
        yield break;
    }

    public void PlayDamagedCubeAudio(GameObject target)
    {
    }

    public void PlayExplodeRobotSound(GameObject target)
    {
    }
}
