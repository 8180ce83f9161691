/*
 * Shows a hint pop-up, then hides it, using legacy Animation clips, a glow colour tween and Fabric
 * sound events. ShowHint sets the label and starts a coroutine. The coroutine plays the primary
 * intro clips, then the secondary ones, waiting for each group. It then starts the glow pulse and
 * the hint's sound, and waits out the rest of HintDuration before calling HideHint. HideHint stops
 * the sounds and the coroutine, plays the outros in reverse order and deactivates the panel. At its
 * start it gathers its clips and hands itself to the hint controller.
 */
using System.Collections;
using Holoville.HOTween;
using Svelto.IoC;
using UnityEngine;

public sealed class HintSystemWidget : MonoBehaviour
{
	/// <summary>
	/// TweenColour only tweens while this is true, so the pulse stops once the outro clears it.
	/// </summary>
	[System.NonSerialized]
	public bool ShowingHint;

	public UILabel HintLabel;

	public UITexture GlowTexture;

	public float HintDuration = 5f;

	public Color StartingColour = Color.white;

	public Color PulseColour = Color.magenta;

	public float StartingBrightness = 1f;

	public float PulseBrightness = 1f;

	public float PulseDuration = 1f;

	public EaseType PulseEase = EaseType.EaseInOutSine;

	public string[] PrimaryAnimationsIn = new string[1] { ResourceStrings.Lookup(-700113803) };

	public string[] PrimaryAnimationsOut = new string[1] { ResourceStrings.Lookup(-700113813) };

	public string[] SecondaryAnimationsIn = new string[1] { ResourceStrings.Lookup(-700113842) };

	public string[] SecondaryAnimationsOut = new string[1] { ResourceStrings.Lookup(-700113497) };

	public GameObject panelGameObject;

	private Animation[] _animationComponents;

	/// <summary>
	/// Kept so a new colour tween can kill the previous one instead of running alongside it.
	/// </summary>
	private Tweener _colourTweener;

	private Hint _currentHint;

	private HintController _hintSystem;

	[Inject]
	internal HintController hintSystem
	{
		private get
		{
			return _hintSystem;
		}
		set
		{
			_hintSystem = value;
		}
	}

	private void Start()
	{
		_animationComponents = GetComponentsInChildren<Animation>(true);
		hintSystem.hintWidget = this;
	}

	public void ShowHint(Hint hint)
	{
		// Coroutines can't start on an inactive object, so the hint is dropped.
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		string replaceStringWithInputActionKeyMap = StringTableBase<StringTable>.Instance.GetReplaceStringWithInputActionKeyMap(hint.DisplayText);
		HintLabel.text = replaceStringWithInputActionKeyMap;
		_currentHint = hint;
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear));
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipEyeAppear));
		StartCoroutine(ShowHintCoroutine());
	}

	private IEnumerator ShowHintCoroutine()
	{
		panelGameObject.SetActive(true);
		ShowingHint = true;
		if (GlowTexture != null)
		{
			GlowTexture.color = StartingColour * StartingBrightness;
		}
		// Each wait lasts as long as the longest clip played in that group, or zero if no clip
		// name matched.
		float num = PlayAnimations(PrimaryAnimationsIn);
		yield return new WaitForSeconds(num);
		float num2 = PlayAnimations(SecondaryAnimationsIn);
		yield return new WaitForSeconds(num2);
		TweenColour(true);
		if (_currentHint != null && !string.IsNullOrEmpty(_currentHint.SoundEvent))
		{
			Fabric.EventManager.Instance.PostEvent(_currentHint.SoundEvent);
		}
		// Only the secondary intro counts against HintDuration. With 5 s and a 1.5 s secondary
		// intro, the hint holds for 3.5 s after the pulse starts. A value of max(…, 0) keeps a
		// long intro from giving a negative wait.
		yield return new WaitForSeconds(Mathf.Max(HintDuration - num2, 0f));
		HideHint();
	}

	public void HideHint()
	{
		if (_currentHint != null && !string.IsNullOrEmpty(_currentHint.SoundEvent))
		{
			Fabric.EventManager.Instance.PostEvent(_currentHint.SoundEvent, Fabric.EventAction.StopSound);
		}
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear));
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipEyeDisappear));
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipEyeAppear), (Fabric.EventAction)17);
		// Stops ShowHintCoroutine, so a manual hide doesn't trigger a second HideHint later.
		StopAllCoroutines();
		StartCoroutine(HideHintCoroutine());
	}

	private IEnumerator HideHintCoroutine()
	{
		// The completion callback of this tween calls TweenColour(true), which does nothing once
		// ShowingHint is false.
		TweenColour(false);
		float num = PlayAnimations(SecondaryAnimationsOut);
		yield return new WaitForSeconds(num);
		float num2 = PlayAnimations(PrimaryAnimationsOut);
		yield return new WaitForSeconds(num2);
		ShowingHint = false;
		StopAllCoroutines();
		panelGameObject.SetActive(false);
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Returns the longest length among the clips found. For example, clips of 0.4 s and 0.7 s give
	/// 0.7.
	/// </summary>
	private float PlayAnimations(string[] animations)
	{
		float result = 0f;
		string[] array = animations;
		foreach (string name in array)
		{
			Animation[] animationComponents = _animationComponents;
			foreach (Animation animation in animationComponents)
			{
				AnimationClip clip = animation.GetClip(name);
				if (clip != null)
				{
					animation.Rewind();
					animation.Play(name);
					result = Mathf.Max(result, clip.length);
				}
			}
		}
		return result;
	}

	private void TweenColour(bool pulse)
	{
		if (GlowTexture != null && ShowingHint)
		{
			if (_colourTweener != null)
			{
				_colourTweener.Kill();
			}
			Color colour = StartingColour * StartingBrightness;
			if (pulse)
			{
				colour = PulseColour * PulseBrightness;
			}
			// OnComplete calls TweenColour with the opposite flag. The glow therefore alternates
			// between the start and pulse colours every PulseDuration while ShowingHint is true.
			_colourTweener = HOTween.To(GlowTexture, PulseDuration, new TweenParms().Prop("color", colour).Ease(PulseEase)
				.OnComplete(base.gameObject, "TweenColour", !pulse));
		}
	}
}
