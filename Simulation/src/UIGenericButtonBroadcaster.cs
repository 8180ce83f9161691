using UnityEngine;
using Svelto.SignalChain;

/// <summary>
/// On click, sends the configured ButtonType through a signal chain rooted at listener.
/// </summary>
public sealed class UIGenericButtonBroadcaster : MonoBehaviour
{
    public Transform listener;
    public ButtonType buttonType;

    SignalChain _signal;

    void Start()
    {
        // The chain is built once, so changing listener after Start has no effect.
        _signal = new SignalChain(listener);
    }

    public void OnClick()
    {
        _signal.Send(buttonType);
    }
}
