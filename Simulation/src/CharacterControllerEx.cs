/*
 * Moves a Rigidbody by a velocity scaled to one physics step. Start puts the body back at the
 * position recorded in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotorEx))]
[AddComponentMenu("Character/Character Controller")]
[RequireComponent(typeof(Rigidbody))]
public sealed class CharacterControllerEx:MonoBehaviour
{
    public float VelocityDecay = 1f;

    private Rigidbody RB;
    private Vector3 _initialPosition;

    private void Awake()
    {
        RB = GetComponent<Rigidbody>();
        _initialPosition = RB.position;
    }

    private void Start()
    {
        RB.position = _initialPosition;
    }

    public void Move(Vector3 velocity)
    {
        // Displacement is velocity × fixedDeltaTime. For example, (0,0,10) at 0.02 s moves 0.2, so
        // this should be called once per physics step.
        RB.MovePosition(transform.position + velocity * Time.fixedDeltaTime);
    }
}
