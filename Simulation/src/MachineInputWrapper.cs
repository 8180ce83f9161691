using UnityEngine;

/// <summary>
/// The local player's machine controls. The character input plugin hands it each frame's input;
/// it keeps the axes, mouse and fire values as given and turns the button axes into flags.
/// pulseAR stays set until a reader clears it.
/// </summary>
public sealed class MachineInputWrapper : MonoBehaviour, IMachineControl, InputComponentBase
{
    public float horizontalAxis { get; private set; }

    public float forwardAxis { get; private set; }

    public bool moveUpwards { get; private set; }

    public bool moveDown { get; private set; }

    public float mouseX { get; private set; }

    public float mouseY { get; private set; }

    public float fire1 { get; private set; }

    public float fire2 { get; private set; }

    public bool pulseAR { get; set; }

    public bool toggleLight { get; private set; }

    public void HandleCharacterInput(InputCharacterData data)
    {
        horizontalAxis = data[CharacterInputAxis.HORIZONTAL];
        forwardAxis = data[CharacterInputAxis.VERTICAL];
        moveUpwards = data[CharacterInputAxis.JUMP] > 0f;
        moveDown = data[CharacterInputAxis.CROUCH] > 0f;
        mouseX = data[CharacterInputAxis.MOUSE_X];
        mouseY = data[CharacterInputAxis.MOUSE_Y];
        fire1 = data[CharacterInputAxis.FIRE_1];
        fire2 = data[CharacterInputAxis.FIRE_2];
        if (data[CharacterInputAxis.PULSE_AR] > 0f)
        {
            pulseAR = true;
        }
        toggleLight = data[CharacterInputAxis.TOGGLE_LIGHT] > 0f;
    }
}
