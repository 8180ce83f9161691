/*
 * On click, sends the configured uint value down the signal chain under listener.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIButtonBroadcasterUInt : MonoBehaviour
{
    public Transform listener;
    public uint sendValue = 0;

    public void OnClick()
    {
        new SignalChain(listener).Send(sendValue);
    }
}
