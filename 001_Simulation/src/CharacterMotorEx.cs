using UnityEngine;

/// <summary>
/// Walks the player's character about the mothership: each physics step it moves the character
/// controller along the input direction turned to where the character looks. A world switch
/// stores and restores its position and look angles.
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
    }

    private void FixedUpdate()
    {
        _controller.Move(Quaternion.Euler(0f, LookEulerian.y, 0f) * InputMoveDirection * WalkSpeed);
    }

    private CharacterControllerEx _controller;
}
