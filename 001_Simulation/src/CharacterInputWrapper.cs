/*
 * Holds the latest character input of the machine it sits on: the move axes, and jump and crouch
 * as held while their axis is non-zero.
 */
using UnityEngine;

public sealed class CharacterInputWrapper : MonoBehaviour, InputComponentBase
{
	public float horizontalAxis { get; private set; }

	public float verticalAxis { get; private set; }

	public bool jump { get; private set; }

	public bool crouch { get; private set; }

	void InputComponentBase.HandleCharacterInput(InputCharacterData data)
	{
		horizontalAxis = data[CharacterInputAxis.HORIZONTAL];
		verticalAxis = data[CharacterInputAxis.VERTICAL];
		jump = data[CharacterInputAxis.JUMP] != 0f;
		crouch = data[CharacterInputAxis.CROUCH] != 0f;
	}
}
