/*
 * Stops a Fabric group component's audio on request, then sets its volume to zero.
 */
using Fabric;
using Svelto.ES.Legacy;
using UnityEngine;

public class SupernovaAudioGameComponentStop : MonoBehaviour, IAudioPlayer, IComponent
{
    public GroupComponent groupComponent;



    public void StopAudio()
    {
        groupComponent.Stop();
        groupComponent.SetVolume(0);
    }
}
