/*
 * On click, sends the configured int value down the signal chain under listener.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIButtonBroadcasterInt : MonoBehaviour
{
    public Transform listener;
    public int sendValue = 0;

    public void OnClick()
    {
        new SignalChain(listener).Send(sendValue);
    }
}
