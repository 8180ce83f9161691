/*
 * Polls the Unity mouse on each Execute call and forwards button and wheel state to listeners
 * through two multicast delegates. RegisterComponent adds a component's handler to each delegate
 * whose interface the component implements, and UnregisterComponent removes it the same way. Both
 * delegates begin with empty static handlers, so Execute can invoke them without a null check even
 * when no listener is registered.
 */
using System;
using UnityEngine;

internal sealed class MouseInputPlugin : IInputPlugin, Svelto.ES.Legacy.IComponent {
	private Action<InputMouseData> MouseEvent; 
	private Action<float> MouseWheelEvent;
	
	public MouseInputPlugin(){
		// These empty handlers are never removed by UnregisterComponent, so the delegates stay
		// non-null after every listener leaves.
		MouseEvent = DUMMYMouseEvent;
		MouseWheelEvent = DUMMYMouseWheelEvent;
	}

	private static void DUMMYMouseEvent(InputMouseData data){}
	private static void DUMMYMouseWheelEvent(float value){}

	public void RegisterComponent (IInputComponent component)
	{
		if (component as MouseInputListener != null) {
			 MouseEvent += (component as MouseInputListener).HandleMouseInput;
		}

		if (component as IHandleMouseWheel != null) {
			MouseWheelEvent += (component as IHandleMouseWheel).HandleWheel;
		}
	}

	public void UnregisterComponent (IInputComponent component)
	{
		if (component as MouseInputListener != null) {
			MouseEvent -= (component as MouseInputListener).HandleMouseInput;
		}

		if (component as IHandleMouseWheel != null) {
			MouseWheelEvent -= (component as IHandleMouseWheel).HandleWheel;
		}

	}

	public void Execute ()
	{
		// On the frame a button is pressed, both GetMouseButtonDown and GetMouseButton are true,
		// so listeners get a CLICK and then a DOWN event for that button.
		if (Input.GetMouseButtonDown(0)){
			MouseEvent(new InputMouseData(MouseButton.LEFT, MouseButtonState.CLICK, Input.mousePosition));
		}

		if (Input.GetMouseButton(0)){
			MouseEvent(new InputMouseData(MouseButton.LEFT, MouseButtonState.DOWN, Input.mousePosition));
		}

		if (Input.GetMouseButtonDown(1)){
			MouseEvent(new InputMouseData(MouseButton.RIGHT, MouseButtonState.CLICK, Input.mousePosition));
		}

		if (Input.GetMouseButton(1)){
			MouseEvent(new InputMouseData(MouseButton.RIGHT, MouseButtonState.DOWN, Input.mousePosition));
		}

		// An UP event is sent for the right button on the frame it is released.
		if(Input.GetMouseButtonUp(1)){
			MouseEvent(new InputMouseData(MouseButton.RIGHT, MouseButtonState.UP, Input.mousePosition));
		}
		if (Input.GetMouseButtonDown(2)){
			MouseEvent(new InputMouseData(MouseButton.MIDDLE, MouseButtonState.CLICK, Input.mousePosition));
		}

		if (Input.GetMouseButton(2)){
			MouseEvent(new InputMouseData(MouseButton.MIDDLE, MouseButtonState.DOWN, Input.mousePosition));
		}

		// Wheel listeners get the raw axis value, and only on frames where it is nonzero.
		if (Input.GetAxis("MouseWheel") != 0.0f){
			MouseWheelEvent(Input.GetAxis("MouseWheel"));
		}
	}
}
