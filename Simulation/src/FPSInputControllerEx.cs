/// <summary>
/// Turns the wrapper's axis, jump and crouch input into CharacterMotorEx inputs on every frame.
/// </summary>
[UnityEngine.AddComponentMenu("Character/FPS Input Controller")]
[UnityEngine.RequireComponent(typeof(CharacterInputWrapper))]
public sealed class FPSInputControllerEx : UnityEngine.MonoBehaviour
{
    private CharacterInputWrapper _input;

    private CharacterMotorEx _motor;

    public FPSInputControllerEx()
    {
    }

    private void Awake()
    {

        this._input = base.GetComponent<CharacterInputWrapper>();
        this._motor = base.GetComponent<CharacterMotorEx>();
        return;
    }

    private void Update()
    {

        UnityEngine.Vector3 vector = new UnityEngine.Vector3(this._input.horizontalAxis, 0f, this._input.verticalAxis);

        if (vector != UnityEngine.Vector3.zero)
        {

            // Caps the length at 1 while keeping the direction: a diagonal (1,0,1) of length 1.41
            // becomes about (0.71,0,0.71), while (0.5,0,0) stays unchanged.
            float num = vector.magnitude;
            vector /= num;
            num = UnityEngine.Mathf.Min(1f, num);
            vector *= num;
        }

        this._motor.InputMoveDirection = vector;
        this._motor.InputJump = this._input.jump;
        this._motor.InputCrouch = this._input.crouch;
        return;
    }
}
