/*
 * Holds the latest character input of the machine it sits on: the move axes, jump and crouch
 * as held while their axis is non-zero, and the mouse axes.
 */
using UnityEngine;

public sealed class CharacterInputWrapper : MonoBehaviour, InputComponentBase
{
	public float horizontalAxis { get; private set; }

	public float verticalAxis { get; private set; }

	public bool jump { get; private set; }

	public bool crouch { get; private set; }

	public float mouseX { get; private set; }

	public float mouseY { get; private set; }

	void InputComponentBase.HandleCharacterInput(InputCharacterData data)
	{
		horizontalAxis = data[CharacterInputAxis.HORIZONTAL];
		verticalAxis = data[CharacterInputAxis.VERTICAL];
		jump = data[CharacterInputAxis.JUMP] != 0f;
		crouch = data[CharacterInputAxis.CROUCH] != 0f;
		mouseX = data[CharacterInputAxis.MOUSE_X];
		mouseY = data[CharacterInputAxis.MOUSE_Y];
	}
}
