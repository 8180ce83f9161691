/*
 * Restarts the first particle system found on this object or its children each time the object is
 * enabled. Once a non-looping system and all its children have finished, it deactivates the
 * object.
 */
using UnityEngine;

/// <summary>
/// Deactivates this particle system when it is no longer alive
/// </summary>
public class AutoDestructParticleSystem: MonoBehaviour
{
    void Awake()
    {
        _particleSystem = GetComponentInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
		// Simulate with restart resets the system to time zero before Play, so a reused object
		// starts its effect from the beginning.
		_particleSystem.Simulate(0f, true, true);
        _particleSystem.Play(true);
    }

    void LateUpdate()
    {
        
        // A looping system never stops being alive here, so its object stays active.
        if (_particleSystem != null && !_particleSystem.loop)
        {
            var aliveWithChildren = _particleSystem.IsAlive(true);
            if (!aliveWithChildren)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    ParticleSystem _particleSystem;
}
