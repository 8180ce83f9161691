using UnityEngine;

/// <summary>
/// The Pit leader's effect on a vehicle: its particles and trail run while the vehicle's player
/// leads the match, stop when the lead is lost, and start over when the leader respawns.
/// </summary>
public sealed class PitLeaderFX : MonoBehaviour
{
    public ParticleSystem leaderEffectsParticleSystem;
    public TrailRenderer trailRend;

    public void SetLeader(bool isLeader)
    {
        if (isLeader)
        {
            leaderEffectsParticleSystem.Play();
            trailRend.enabled = true;
        }
        else
        {
            StopLeaderFX();
        }
    }

    /// <summary>
    /// Particles already out fade on their own; the trail goes at once.
    /// </summary>
    public void StopLeaderFX()
    {
        leaderEffectsParticleSystem.Stop();
        trailRend.enabled = false;
    }

    public void StopLeaderFXImmediately()
    {
        leaderEffectsParticleSystem.Stop();
        leaderEffectsParticleSystem.Clear();
        trailRend.enabled = false;
    }

    public void RestartEffect()
    {
        leaderEffectsParticleSystem.Clear();
        leaderEffectsParticleSystem.Play();
        trailRend.enabled = true;
    }
}
