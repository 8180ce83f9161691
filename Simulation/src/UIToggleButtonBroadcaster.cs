/*
 * On click, broadcasts toggleObject through a Svelto SignalChain rooted at listenerParent; Awake
 * makes toggleObject default to this GameObject.
 */
using Svelto.SignalChain;
using UnityEngine;

public sealed class UIToggleButtonBroadcaster : MonoBehaviour
{
	private void Awake()
	{
		if (this.toggleObject == null)
		{
			this.toggleObject = base.gameObject;
		}
	}

	public void OnClick()
	{
		new SignalChain(this.listenerParent).Broadcast(this.toggleObject);
	}

	public Transform listenerParent;

	public GameObject toggleObject;
}
