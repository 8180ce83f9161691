/// <summary>
/// Lets the rigidbody move under physics for two seconds after each collision, then makes it
/// kinematic again; a new hit while the timer runs restarts the full two seconds.
/// </summary>
public sealed class EnablePhysicsOnCollision : UnityEngine.MonoBehaviour
{
    private UnityEngine.Rigidbody _rigidbody;

    private float _collisionEnabledTimer;

    public EnablePhysicsOnCollision()
    {
    }

    private void Awake()
    {
        this._rigidbody = base.GetComponent<UnityEngine.Rigidbody>();
        return;
    }

    private void OnCollisionEnter(UnityEngine.Collision collision)
    {

        Utility.Console.Log(ResourceStrings.Lookup(-700112693));
        this._rigidbody.isKinematic = false;
        this._collisionEnabledTimer = 2f;
        return;
    }

    private void Update()
    {

        // A timer at or below zero means idle, so the kinematic flag is not reset on every frame.
        if (this._collisionEnabledTimer <= 0f)
        {
            return;
        }

        this._collisionEnabledTimer -= UnityEngine.Time.deltaTime;

        if (this._collisionEnabledTimer > 0f)
        {
            return;
        }

        // Reached once per window, on the frame the timer crosses zero.
        this._rigidbody.isKinematic = true;
        return;
    }
}
