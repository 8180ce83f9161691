/*
 * On click, sends the parent button's cube type through a signal chain rooted at listenerParent,
 * then sends a Close signal.
 */
using Svelto.SignalChain;
using UnityEngine;
public sealed class SelectCubeTypeButton : MonoBehaviour
{
    private SelectorCubeButton _cubeButton;
	public Transform listenerParent;

    private void Start()
    {
        // The SelectorCubeButton must sit on the direct parent; if it is missing, OnClick does
        // nothing.
        _cubeButton = transform.parent.gameObject.GetComponent<SelectorCubeButton>();
    }

    public void OnClick()
    {
        if (_cubeButton != null)
        {
            var signalChain = new SignalChain(listenerParent);
            signalChain.DeepBroadcast(_cubeButton.type);
            signalChain.Broadcast(ButtonType.Close);
        }
    }
}
