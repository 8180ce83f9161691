/*
 * Dispatches the message string through a BubbleSignal rooted at this transform each time NGUI
 * sends OnClick; Start must run first to create the signal.
 */
using UnityEngine;

/// <summary>
/// Dispatch a message for UI Buttons.
/// </summary>
public sealed class DispatchUIMessageOnClick : MonoBehaviour
{
	public string message;
	Svelto.SignalChain.BubbleSignal< Camera > _signal;
	
	void Start( )
	{
		_signal = new Svelto.SignalChain.BubbleSignal<Camera> (transform);
	}
	
	void OnClick ( )
	{
		_signal.DeepDispatch(message);
	}
}
