/*
 * The particle effects of one mech leg, one slot per Effect: the transform each effect is placed
 * on and the particle systems under it, and whether the skidding effect is currently hidden.
 */
using UnityEngine;

internal sealed class MechLegEffects
{
	public enum Effect
	{
		JumpingEffect,
		LandingEffect,
		WalkingEffect,
		SkiddingEffect
	}

	public Transform[] effectsTransform;

	public ParticleSystem[][] particleSystems;

	public bool skiddingEffectHidden = true;

	public MechLegEffects(Transform[] effects)
	{
		effectsTransform = effects;
		particleSystems = new ParticleSystem[effects.Length][];
		for (int i = 0; i < effects.Length; i++)
		{
			particleSystems[i] = effects[i].GetComponentsInChildren<ParticleSystem>();
		}
	}
}
