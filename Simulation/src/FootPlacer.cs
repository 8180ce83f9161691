using Simulation;
using UnityEngine;

/// <summary>
/// Plays and stops particle effects for mech legs.
/// </summary>
sealed class FootPlacer
{
    Vector3 _effectOffset = new Vector3(0, 0.1f, 0);

    public void PlayJumpEffect(CubeMechLeg legElem, Vector3 wheeljump)
    {
        LeggieEffy(legElem, wheeljump, MechLegEffects.Effect.JumpingEffect);

		legElem.legGraphics.Right = false;
    }

    public void PlayLandingEffect(CubeMechLeg legElem, Vector3 impact)
    {

        LeggieEffy(legElem, impact, MechLegEffects.Effect.LandingEffect);

		legElem.legGraphics.Left = false;
	}

	public void PlayWalkingEffect(CubeMechLeg legElem, Vector3 dustPos)
	{
		LeggieEffy(legElem, dustPos, MechLegEffects.Effect.WalkingEffect);
	}

	public void PlaySkiddingEffect(CubeMechLeg legElem, Vector3 impact)
    {
        MechLegEffects legEffects = legElem.legEffects;
		RotorState legGraphics = legElem.legGraphics;

		// Skidding particles restart only when hidden, so holding a skid does not retrigger them
		// every call.
		if (legEffects.skiddingEffectHidden)
        {
            LeggieEffy(legElem, impact, MechLegEffects.Effect.SkiddingEffect);
        }

        legEffects.skiddingEffectHidden = false;

		if (!legGraphics.Blocked)
		{
			legGraphics.Blocked = true;
		}
    }

    public void StopSkiddingEffect(CubeMechLeg legElem)
    {
        StopLeggieEffy(legElem, MechLegEffects.Effect.SkiddingEffect);

        legElem.legEffects.skiddingEffectHidden = true;
		legElem.legGraphics.Blocked = false;
    }

    /// <summary>
    /// Live systems are stopped and cleared before replaying, and a tiny Simulate call resets them
    /// so each play starts fresh.
    /// </summary>
    void LeggieEffy(CubeMechLeg legElem, Vector3 contact, MechLegEffects.Effect leggieEffy)
    {
		MechLegEffects legEffects = legElem.legEffects;

		ParticleSystem particleSys = null;

        legEffects.effectsTransform[(int)leggieEffy].localPosition = Vector3.zero + _effectOffset;

		for (int ps = 0; ps < legEffects.particleSystems[(int)leggieEffy].Length; ps++)
		{
			particleSys = legEffects.particleSystems[(int)leggieEffy][ps];
			if (particleSys != null)
			{
				if (particleSys.IsAlive(true))
				{
					particleSys.Stop(true);
					particleSys.Clear(true);
				}

				particleSys.Simulate(0.0001f, true, true);
				particleSys.Play(true);
			}
		}
    }

    void StopLeggieEffy(CubeMechLeg legElem, MechLegEffects.Effect leggieEffy)
    {
        MechLegEffects legEffects = legElem.legEffects;
        ParticleSystem pSys = null;

        legEffects.effectsTransform[(int)leggieEffy].localPosition = Vector3.zero;

		for (int ps = 0; ps < legEffects.particleSystems[(int)leggieEffy].Length; ps++)
		{
			pSys = legEffects.particleSystems[(int)leggieEffy][ps];
			if (pSys != null)
			{
				pSys.Stop(true);
				pSys.Clear(true);
			}
		}

    }
}
