/*
 * Serializable look of a rotor: spin rates, tilt, and the ground effect placed where the rotor's
 * axis meets a surface. InitialiseRotorGraphics gives each rotor its own spin scale, so rotors of
 * one machine do not turn in lockstep, and collects the ground effect's particle systems.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class RotorGraphics
{
	public float rotateRatePerFrame = 10f;

	public float rotateRateFastPerFrame = 30f;

	public float tiltAmount = 15f;

	public float tiltRate = 30f;

	public Transform groundEffect;

	public float effectDistance = 4f;

	public Vector3 effectRotation;

	[NonSerialized]
	public float rotateRandomScale = 1f;

	[NonSerialized]
	public Quaternion currentTilt = Quaternion.identity;

	[NonSerialized]
	public bool groundEffectHidden;

	[NonSerialized]
	public ParticleSystem[] particleSystems = new ParticleSystem[0];

	public void InitialiseRotorGraphics(Transform rotor)
	{
		rotateRandomScale = UnityEngine.Random.Range(0.9f, 1.1f);
		currentTilt = Quaternion.identity;
		groundEffectHidden = false;
		if (groundEffect != null)
		{
			particleSystems = groundEffect.GetComponentsInChildren<ParticleSystem>();
		}
	}
}
