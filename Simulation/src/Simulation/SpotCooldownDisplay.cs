/*
 * Shows a spot cooldown countdown. It subscribes to the event service in Start and unsubscribes on
 * destroy, restarts an animation each time a cooldown starts, and counts the label down every
 * frame.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	public sealed class SpotCooldownDisplay : MonoBehaviour
	{
		public GameObject AnimationRoot;
		public UILabel TimeLabel;
		public string CooldownAnimation = string.Empty;

		[Inject]
		internal EventBusService spotManager { private get; set; }

		void Start()
		{
			_animation = AnimationRoot.GetComponent<Animation>();
			Register();
		}

		void OnDestroy()
		{
			Unregister();
		}

		void Update()
		{
			if (_cooldownTimeRemaining > 0f)
			{
				_cooldownTimeRemaining -= Time.deltaTime;
				if (_cooldownTimeRemaining < 0f)
				{
					TimeLabel.text = string.Empty;
				}
				else
				{
					// F0 rounds to whole seconds, so 2.6 shows as 3; once the time drops below
					// zero the label is cleared and updates stop.
					TimeLabel.text = _cooldownTimeRemaining.ToString("F0");
				}
			}
		}

		void StartCooldown(float time)
		{
			_cooldownTimeRemaining = time;
			_animation.Play(CooldownAnimation);
			_animation.Rewind();
		}

		void Register()
		{
			spotManager.onSpotCooldownStarted += StartCooldown;
		}

		void Unregister()
		{
			spotManager.onSpotCooldownStarted -= StartCooldown;
		}

		Animation _animation;
		float _cooldownTimeRemaining;
	}
}
