/*
 * Drives a three-way ping choice on the minimap from space mouse input. When any of three input
 * axes turns positive while the ping context is active, SpaceMouseCheck latches the mouse position
 * and sets viewSpace. Tick then measures how far, and in which direction, the mouse has moved from
 * that point. It highlights one ping button by angle, or clears all of them when the move is
 * short.
 */
using System;
using UnityEngine;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed class MiniMapPingEngine : IDependencyAware, IEngine, ITickable
{
	private IMiniMapViewComponent miniMapComponent;
	private IPingView2 inputComponent;
	/// <summary>
	/// True from the latch in SpaceMouseCheck until a release arrives while the ping context is
	/// active; Tick does nothing while it is false.
	/// </summary>
	private bool viewSpace;
	/// <summary>
	/// Screen mouse position at latch time; Tick passes this, not the current position, to
	/// OutsideMinimap.
	/// </summary>
	private Vector3 mousePos;
	private Vector3 spaceMousePos;
	
	public MiniMapPingEngine()
	{
	}
	
	void IDependencyAware.OnDependenciesInjected()
	{	
	}
	
	public Type[] AcceptedComponents()
	{
		return new Type[]{typeof(IMiniMapViewComponent), typeof(IPingView2), typeof(IInputCharacterRelay) };
	}
	
	public void Add (IComponent engineComponent)
	{
		// Because of the else-if chain, a component that implements several of these interfaces
		// takes only its first matching role.
		if(engineComponent is IInputCharacterRelay){(engineComponent as IInputCharacterRelay).AddCharacterInputListener(SpaceMouseCheck);}
		else if(engineComponent is IMiniMapViewComponent){miniMapComponent = engineComponent as IMiniMapViewComponent;}
		else if(engineComponent is IPingView2){inputComponent = engineComponent as IPingView2;}
	}
	
	public void Remove (IComponent engineComponent)
	{
		if(engineComponent is IInputCharacterRelay){(engineComponent as IInputCharacterRelay).RemoveCharacterInputListener(SpaceMouseCheck);}
		else if(engineComponent is IMiniMapViewComponent){miniMapComponent = null;}
		else if(engineComponent is IPingView2){inputComponent = null;}
	}

	public void Tick(float time)
	{
		if (viewSpace)
		{
            float ang, dot;
            float dangerAngle = 1;
            Vector2 offset = miniMapComponent.GetPixelOffset ();
			float halfSMiniMapSize = miniMapComponent.GetScaledHalfMapSize ();
			float halfUMiniMapSize = miniMapComponent.GetUnscaledHalfMapSize ();
			Vector3 currentMousePos = Input.mousePosition;
			// This point and spaceMousePos both measure x from the right screen edge and share the
			// same offsets. After the subtraction and the x flip, targetPos is the plain screen
			// move since the latch; 30 px right and 10 px up gives (30, 10, 0).
			Vector3 tempVec = new Vector3(Screen.width - currentMousePos.x+ offset.x, currentMousePos.y - offset.y, currentMousePos.z);
			Vector3 targetPos = tempVec - spaceMousePos;
			targetPos = new Vector3(-targetPos.x, targetPos.y, targetPos.z);
			// Angle gives 0–180 degrees from straight up, and the dot sign makes rightward moves
			// negative, so 45 degrees up-right becomes -45.
			ang = Vector3.Angle (Vector3.up, targetPos);
			dot = Vector3.Dot (Vector3.right, targetPos);
			float moveAngThreshold = 60;
			dangerAngle = 1;
			if (dot > 0) 
			{
				ang = -ang; 
			}
			// The length multiplier is 2 when the latch point lay outside the minimap and 1.5
			// inside. With equal scaled and unscaled sizes, the move must then exceed 32 px or 24
			// px.
			if(OutsideMinimap(mousePos))
			{
				dangerAngle = 2;
			}
			else
			{
				dangerAngle = 1.5f;
			}
            if (targetPos.magnitude > 16 * (halfSMiniMapSize / halfUMiniMapSize) * dangerAngle)
            {
				// Beyond 60 degrees to the left selects DANGER, beyond -60 to the right selects
				// MOVE_HERE, and the upward cone between them selects GOING_HERE. An angle of
				// exactly ±60 matches no branch and leaves the buttons as they were.
				if (ang > moveAngThreshold)
                {
                    PingSelected(true, PingType.DANGER);
                    PingSelected(false, PingType.MOVE_HERE);
                    PingSelected(false, PingType.GOING_HERE);
                }
				else if (ang < -moveAngThreshold) 
				{
                    PingSelected(true, PingType.MOVE_HERE);
                    PingSelected(false, PingType.GOING_HERE);
                    PingSelected(false, PingType.DANGER);
                }
                else if (ang < moveAngThreshold && ang > -moveAngThreshold)
                {
                    PingSelected(true, PingType.GOING_HERE);
                    PingSelected(false, PingType.MOVE_HERE); 
                    PingSelected(false, PingType.DANGER);
                }
            }
            else
            {
                PingSelected(false, PingType.MOVE_HERE);
                PingSelected(false, PingType.GOING_HERE);
                PingSelected(false, PingType.DANGER);
                inputComponent.SetSelectedPingType (PingType.UNKNOWN);
            }
		}
	}

	private void SpaceMouseCheck(InputCharacterData observedData)
	{
		// Only positive readings count as pressed; zero or negative on all three axes counts as a
		// release. The minimap component must already be added, since it is queried on every
		// input.
		float spaceMouseX = observedData.data[16];
		float spaceMouseY = observedData.data[17];
        float spaceMouseZ = observedData.data[18];
		
		// While the ping context is inactive, input is ignored and viewSpace keeps its last value.
		if (miniMapComponent.GetIsPingContextActive())
		{
			if (spaceMouseX > 0 || spaceMouseY > 0 || spaceMouseZ > 0)
			{
				// The latch happens once per press, so later input while the axis is held doesn't
				// move the origin.
				if (!viewSpace) 
				{
					mousePos = Input.mousePosition;
					Vector2 offset = miniMapComponent.GetPixelOffset ();
					spaceMousePos = new Vector3(Screen.width - mousePos.x+ offset.x, mousePos.y - offset.y, mousePos.z);
					viewSpace = true;
				}
			}
			else
			{
				viewSpace = false;
			}
		}
	}

	private bool OutsideMinimap(Vector3 mousePos)
	{
		Vector2 offset = miniMapComponent.GetPixelOffset();
		float halfSMiniMapSize = miniMapComponent.GetScaledHalfMapSize();
		Vector3 tempVec = new Vector3(Screen.width - mousePos.x + offset.x, mousePos.y - offset.y, mousePos.z);
		// x is measured from the right screen edge plus the offset. The point is outside when
		// either coordinate exceeds the full scaled map size, which is twice the half size.
		if (tempVec.x > halfSMiniMapSize*2 || tempVec.y > halfSMiniMapSize*2)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void PingSelected(bool selected, PingType currentPing)
	{
		// Disabled ping types are left untouched whether they are being selected or cleared.
		if (inputComponent.GetButtonsEnabledOfType (currentPing)) 
		{
			if (selected) 
			{
				// Acting only on a state change keeps the hover sound to one play per entry.
				if (inputComponent.GetStateButtonsOfType (currentPing) != UIButtonColor.State.Hover) 
				{
					inputComponent.SetStateButtonsOfType(currentPing, UIButtonColor.State.Hover);
					inputComponent.SetHoverButtonScalerOfType(currentPing, true);
					inputComponent.SetSelectedPingType(currentPing);
					Fabric.EventManager.Instance.PostEvent("SFX/FE/HUD/InGame/MinimapPing/HoverPing");		
				}
			} 
			else 
			{
				if (inputComponent.GetStateButtonsOfType(currentPing) != UIButtonColor.State.Normal)
				{
					inputComponent.SetStateButtonsOfType(currentPing, UIButtonColor.State.Normal);
					inputComponent.SetHoverButtonScalerOfType(currentPing, false);
				}
			}
		}
	}
}
