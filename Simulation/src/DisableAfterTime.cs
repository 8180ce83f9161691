/*
 * Counts life seconds down each frame from every enable and deactivates the object when the count
 * reaches zero, so re-enabling restarts the timer.
 */
using UnityEngine;

/// <summary>
///   Disables the game object it is attached to after a defined amount of time.
/// </summary> 
public sealed class DisableAfterTime : MonoBehaviour
{
    public float life;
    
    float _creationTime;

    void OnEnable ( )
	{
	    // Holds the time remaining, not a time stamp; a life of zero or less deactivates the
	    // object on the first Update.
	    _creationTime = life;
	}

    void Update ( )
    {
        _creationTime -= Time.deltaTime;
        if (_creationTime <= 0.0f)
        {
            gameObject.SetActive( false );            
        }
	}
}
