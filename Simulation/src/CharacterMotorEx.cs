using UnityEngine;

/// <summary>
/// Walks the player's character about the mothership: each physics step it moves the character
/// controller along the input direction turned to where the character looks. Each frame the mouse
/// axes of its input wrapper turn its look angles, a degree a unit, and it turns to their yaw and
/// its eyes (the main camera under it) to their pitch. A world switch stores and restores its
/// position and look angles.
/// </summary>
[RequireComponent(typeof(CharacterControllerEx))]
public sealed class CharacterMotorEx : MonoBehaviour
{
    public float WalkSpeed = 6f;

    public Vector3 InputMoveDirection;

    public bool InputJump;

    public bool InputCrouch;

    /// <summary>Look angles in degrees: x pitch, y yaw.</summary>
    public Vector3 LookEulerian;

    public void SetPreviousPositionOrientation(Vector3 position, Vector3 lookEulerian)
    {
        transform.position = position;
        LookEulerian = lookEulerian;
        transform.rotation = Quaternion.Euler(0f, lookEulerian.y, 0f);
    }

    private void Awake()
    {
        _controller = GetComponent<CharacterControllerEx>();
        _input = GetComponent<CharacterInputWrapper>();
    }

    private void Update()
    {
        LookEulerian += new Vector3(-_input.mouseY, _input.mouseX, 0f);
        transform.rotation = Quaternion.Euler(0f, LookEulerian.y, 0f);
        Camera.main.transform.localRotation = Quaternion.Euler(LookEulerian.x, 0f, 0f);
    }

    private void FixedUpdate()
    {
        _controller.Move(Quaternion.Euler(0f, LookEulerian.y, 0f) * InputMoveDirection * WalkSpeed);
    }

    private CharacterControllerEx _controller;

    private CharacterInputWrapper _input;
}
