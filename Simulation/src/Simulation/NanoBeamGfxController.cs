/*
 * Drives the look and sound of a beam weapon with two modes: a plain beam (NormalBeam) and an
 * attacking beam (AttackingBeam). The mode is chosen on each call from the beam state, and attack
 * mode needs an enemy hit without a self hit. StartBeam picks the first mode, and UpdateBeam
 * switches modes on each transition before refreshing the active beam and the impact effect.
 * StopBeam and Deactivate shut everything down. Shared fields track one impact particle effect and
 * one impact sound at a time, so a new effect always stops the previous one first.
 * InitialiseBeamEffects must run after MuzzleFlashAttack is assigned and before any beam call.
 */
using Fabric;
using UnityEngine;

namespace Simulation
{
	public class NanoBeamGfxController : MonoBehaviour
	{
		public NanoBeamLaserGfx NormalBeam;
		public NanoBeamGfx      AttackingBeam;

		/// <summary>
		/// The impact effect now playing, or null; _currentHitObject and _currentAudio hold the
		/// object and event of the impact sound, so that same event can be stopped on that object
		/// later.
		/// </summary>
		ParticleSystem _currentEffect;
		GameObject     _currentHitObject;
		string         _currentAudio;

		/// <summary>
		/// Both setters keep the ParticleSystem found on the given object, so that object must
		/// carry one for SelectImpactEffect to play it.
		/// </summary>
		public GameObject DustImpactEffect { set { _dustImpactEffect = value.GetComponent<ParticleSystem>(); } }
		public GameObject HitSelfEffect    { set { _hitSelfEffect = value.GetComponent<ParticleSystem>(); } }

		GameObject _muzzleFlashAttack;
		ParticleSystem _muzzleFlashAttackParticle;

		ParticleSystem _dustImpactEffect;
		ParticleSystem _hitSelfEffect;

		public GameObject MuzzleFlashAttack { private get { return _muzzleFlashAttack; } set { _muzzleFlashAttack = value; } }

		string _sound_laserStart;

		public string LaserStart
		{
			get { return _sound_laserStart; }
			set { _sound_laserStart = value; }
		}

		string _sound_laserLoop;

		public string LaserLoop
		{
			get { return _sound_laserLoop; }
			set { _sound_laserLoop = value; }
		}

		string _sound_laserEnd;

		public string LaserEnd
		{
			get { return _sound_laserEnd; }
			set { _sound_laserEnd = value; }
		}

		string _sound_disruptorStart;

		public string DisruptorStart
		{
			get { return _sound_disruptorStart; }
			set { _sound_disruptorStart = value; }
		}

		string _sound_disruptorLoop;

		public string DisruptorLoop
		{
			get { return _sound_disruptorLoop; }
			set { _sound_disruptorLoop = value; }
		}

		string _sound_disruptorEnd;

		public string DisruptorEnd
		{
			get { return _sound_disruptorEnd; }
			set { _sound_disruptorEnd = value; }
		}

		string _sound_hitGround;

		public string AudioHitGround
		{
			get { return _sound_hitGround; }
			set { _sound_hitGround = value; }
		}

		/// <summary>
		/// Forwards the range to both beams, so NormalBeam and AttackingBeam must be assigned
		/// before this is set.
		/// </summary>
		public float MaxRange { set { NormalBeam.MaxRange = value; AttackingBeam.MaxRange = value; } }

		/// <summary>
		/// Both beams start hidden and are shown only through their StartBeam calls.
		/// </summary>
		void Start()
		{
			NormalBeam.gameObject.SetActive(false);
			AttackingBeam.gameObject.SetActive(false);
		}

		public void InitialiseBeamEffects()
		{
			_muzzleFlashAttackParticle = MuzzleFlashAttack.GetComponent<ParticleSystem>();
		}

		/// <summary>
		/// If neither beam is active and no attack begins, only the impact effect is refreshed;
		/// StartBeam is what makes a beam active.
		/// </summary>
		internal void UpdateBeam(Vector3 hitPosition, float distance, ref BeamState beamState, Vector3 hitNormal)
		{
			// A self hit blocks attack mode even when an enemy is also hit, so it always shows the
			// plain beam.
			bool attack = beamState.hitEnemy && !beamState.hitSelf;

			// Entering attack mode swaps the plain beam for the attacking one and plays the muzzle
			// flash. It starts the disruptor start and loop sounds, stops the laser loop and plays
			// the laser end sound.
			if (attack && AttackingBeam.IsActive == false)
			{
				AttackingBeam.StartBeam(distance);
				SelectImpactEffect(beamState.hitAlly, beamState.hitEnemy, beamState.hitSelf, beamState.hitEnvironment, beamState.targetType);
				UpdateImpactEffect(hitPosition, hitNormal);

				NormalBeam.StopBeam();

				MuzzleFlashAttack.SetActive(true);
				_muzzleFlashAttackParticle.Play();

				EventManager.Instance.PostEvent(_sound_disruptorStart, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_disruptorLoop, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserEnd, EventAction.PlaySound, null, gameObject);
			}
			else if (attack == false && AttackingBeam.IsActive)
			{
				AttackingBeam.StopBeam();

				NormalBeam.StartBeam(distance);
				SelectImpactEffect(beamState.hitAlly, beamState.hitEnemy, beamState.hitSelf, beamState.hitEnvironment, beamState.targetType);
				UpdateImpactEffect(hitPosition, hitNormal);

				MuzzleFlashAttack.SetActive(false);
				_muzzleFlashAttackParticle.Stop();

				EventManager.Instance.PostEvent(_sound_disruptorEnd, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_disruptorLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserLoop, EventAction.PlaySound, null, gameObject);
			}
			// On every call, the active beam is stretched and aimed at the new hit.
			if (NormalBeam.IsActive)
			{
				NormalBeam.UpdateBeam(hitPosition, distance);
			}
			if (AttackingBeam.IsActive)
			{
				AttackingBeam.UpdateBeam(hitPosition, distance);
			}

			// The effect is reselected on every call so it follows changes in hit type, and it is
			// moved to the new hit point even when the mode has not changed.
			SelectImpactEffect(beamState.hitAlly, beamState.hitEnemy, beamState.hitSelf, beamState.hitEnvironment, beamState.targetType);
			UpdateImpactEffect(hitPosition, hitNormal);
		}

		/// <summary>
		/// Uses the same mode test as UpdateBeam and plays only the start sounds of the chosen
		/// mode.
		/// </summary>
		internal void StartBeam(Vector3 hitPosition, float distance, ref BeamState beamState, Vector3 hitNormal)
		{
			var attack = beamState.hitEnemy && !beamState.hitSelf;

			if (attack)
			{
				AttackingBeam.StartBeam(distance);
				SelectImpactEffect(beamState.hitAlly, beamState.hitEnemy, beamState.hitSelf, beamState.hitEnvironment, beamState.targetType);
				UpdateImpactEffect(hitPosition, hitNormal);

				EventManager.Instance.PostEvent(_sound_disruptorStart, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_disruptorLoop, EventAction.PlaySound, null, gameObject);

				MuzzleFlashAttack.SetActive(true);
				_muzzleFlashAttackParticle.Play();
			}
			else
			{
				NormalBeam.StartBeam(distance);
				SelectImpactEffect(beamState.hitAlly, beamState.hitEnemy, beamState.hitSelf, beamState.hitEnvironment, beamState.targetType);
				UpdateImpactEffect(hitPosition, hitNormal);
				EventManager.Instance.PostEvent(_sound_laserLoop, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserStart, EventAction.PlaySound, null, gameObject);
			}
		}

		/// <summary>
		/// The impact effect and its sound stop first; then each active beam stops and plays its
		/// own end sound.
		/// </summary>
		public void StopBeam()
		{
			DeactivateImpactEffect( _currentEffect );

			if (AttackingBeam.IsActive)
			{
				AttackingBeam.StopBeam();

				EventManager.Instance.PostEvent(_sound_disruptorEnd, EventAction.PlaySound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_disruptorLoop, EventAction.StopSound, null, gameObject);
				MuzzleFlashAttack.SetActive(false);
				_muzzleFlashAttackParticle.Stop();
			}

			if (NormalBeam.IsActive)
			{
				NormalBeam.StopBeam();

				EventManager.Instance.PostEvent(_sound_laserLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserEnd, EventAction.PlaySound, null, gameObject);
			}
		}

		/// <summary>
		/// Does nothing when the effect is already current, so calling it every frame does not
		/// restart the particles. Otherwise it stops the old effect and its sound before the new
		/// one plays.
		/// </summary>
		void ActivateImpactEffect(ParticleSystem effect)
		{
			if (_currentEffect != effect)
			{
				DeactivateImpactEffect(_currentEffect);
				_currentEffect = effect;

				effect.gameObject.SetActive(true);

				effect.Play();
			}
		}

		/// <summary>
		/// The tracked impact sound stops whatever effect is passed. The effect is stopped, cleared
		/// and hidden only if its object is active, and only then is _currentEffect reset to null.
		/// </summary>
		void DeactivateImpactEffect(ParticleSystem effect)
		{
			if (_currentHitObject != null)
			{
				EventManager.Instance.PostEvent(_currentAudio, EventAction.StopSound, null, _currentHitObject);
				_currentHitObject = null;
			}

			if (effect != null && effect.gameObject.activeSelf)
			{
				effect.Stop();
				effect.Clear();

				effect.gameObject.SetActive(false);
				_currentEffect = null;
			}
		}

		/// <summary>
		/// A self hit takes priority over an environment hit, and any other case clears the effect;
		/// for example, hitSelf and hitEnvironment both true plays the self effect.
		/// </summary>
		void SelectImpactEffect(bool hitAlly, bool hitEnemy, bool hitSelf, bool hitEnvironment, TargetType targetType)
		{
			if (hitSelf)
			{
				ActivateImpactEffect(_hitSelfEffect);
				ActivateSound(_hitSelfEffect.gameObject, AudioHitGround);
			}
			else if (hitEnvironment)
			{
				// Against a FusionShield target, an environment hit leaves the current effect and
				// sound as they are.
				if (targetType != TargetType.FusionShield)
				{
					ActivateImpactEffect(_dustImpactEffect);
					ActivateSound(_dustImpactEffect.gameObject, AudioHitGround);
				}
			}
			else
			{
				DeactivateImpactEffect(_currentEffect);
			}
		}

		/// <summary>
		/// Plays only when no impact sound is tracked. ActivateImpactEffect clears the tracked
		/// object when the effect changes, so a new effect gets its sound and a repeat call does
		/// not restart it.
		/// </summary>
		void ActivateSound(GameObject obj, string soundEvent)
		{
			if (_currentHitObject == null)
			{
				_currentHitObject = obj;
				EventManager.Instance.PostEvent(soundEvent, EventAction.PlaySound, null, _currentHitObject);
				_currentAudio = soundEvent;
			}
		}

		/// <summary>
		/// Places the effect at the hit point with its forward axis along the surface normal.
		/// </summary>
		void UpdateImpactEffect(Vector3 position, Vector3 normal)
		{
			if (_currentEffect != null)
			{
				var rotation = Quaternion.LookRotation(normal);
				_currentEffect.transform.position = position;
				_currentEffect.transform.rotation = rotation;
			}
		}

		/// <summary>
		/// Both beams and the muzzle flash are stopped whether or not they were active.
		/// </summary>
		public void Deactivate()
		{
			AttackingBeam.StopBeam();
			MuzzleFlashAttack.SetActive(false);
			_muzzleFlashAttackParticle.Stop();
			NormalBeam.StopBeam();

			// Impact and audio cleanup runs only while EventManager.Instance exists.
			if (EventManager.Instance != null)
			{
				DeactivateImpactEffect(_currentEffect);

				EventManager.Instance.PostEvent(_sound_disruptorLoop, EventAction.StopSound, null, gameObject);
				EventManager.Instance.PostEvent(_sound_laserLoop, EventAction.StopSound, null, gameObject);

				if (_currentHitObject != null)
				{
					EventManager.Instance.PostEvent(AudioHitGround, EventAction.StopSound, null, _currentHitObject);
					_currentHitObject = null;
				}
			}
		}
	}
}
