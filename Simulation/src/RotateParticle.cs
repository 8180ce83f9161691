/*
 * Advances the particle system's start rotation by rotationRate per second and keeps the stored
 * angle between 0 and 360.
 */
using UnityEngine;

public class RotateParticle : MonoBehaviour
{
    [Tooltip("Changes Start Rotation by rotationRate degrees per second")]
    public float rotationRate = 360.0f;
    private float _currentRotation = 0.0f;
    private ParticleSystem _particle;

	// Use this for initialization
	private void Awake ()
    {
        _particle = GetComponent<ParticleSystem>();
        if (_particle == null)
        {
            Utility.Console.LogError("RotateParticle requires a particle component!");
            // Without a ParticleSystem the component removes itself.
            Destroy(this);
        }
        else
        {
            // Starting from the current value keeps the first frame continuous with the inspector
            // setting.
            _currentRotation = _particle.startRotation;
        }
    }
	
	// Update is called once per frame
	private void Update ()
    {
        _currentRotation += rotationRate * Time.deltaTime;

        // Wraps in both directions so a negative rate works too, e.g. 358 + 6 = 364 becomes 4, and
        // -3 becomes 357.
        while(_currentRotation < 0.0f)
            _currentRotation += 360.0f;

        while(_currentRotation > 360.0f)
            _currentRotation -= 360.0f;

        _particle.startRotation = _currentRotation;
    }
}
