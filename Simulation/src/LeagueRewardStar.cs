/*
 * Plays one of four named enter, awarded, lost or exit clips on a child Animation and reports how
 * long each clip lasts, so callers can wait for it. Initialise must be called first, since the
 * Animation reference stays null until then. Each name field must match a clip on that Animation
 * for the lookups to work.
 */
using UnityEngine;

public sealed class LeagueRewardStar : MonoBehaviour
{
	private Animation _animation;

    public string starEnterAnimation = "empty";
    public string starAwardedAnimation = "empty";
    public string starLostAnimation = "empty";
    public string starExitAnimation = "empty";

	public LeagueRewardStar()
	{
	}

	public void Initialise()
	{
		_animation = GetComponentInChildren<Animation>();
	}

	/// <summary>
	/// Returns the length in seconds of the clip chosen for the type, or zero for an unlisted
	/// value.
	/// </summary>
	public float GetStarAnimationWaitTime(StarAnimationType animationType)
	{
		switch (animationType)
		{
		case StarAnimationType.AppearNormal:
			return _animation[this.starEnterAnimation].length;
		case StarAnimationType.Awarded:
			return _animation[this.starAwardedAnimation].length;
		case StarAnimationType.Lost:
			return _animation[this.starLostAnimation].length;
		case StarAnimationType.Exit:
			return _animation[this.starExitAnimation].length;
		default:
			return 0.0f;
		}
	}

	public void PlayStarAnimation(StarAnimationType animationType)
	{
		// The object is activated before playing, so a hidden star shows up and can animate.
		this.gameObject.SetActive(true);
		switch (animationType)
		{
		case StarAnimationType.AppearNormal:
			_animation.Play(this.starEnterAnimation);
			break;
		case StarAnimationType.Awarded:
			_animation.Play(this.starAwardedAnimation);
			break;
		case StarAnimationType.Lost:
			_animation.Play(this.starLostAnimation);
			break;
		case StarAnimationType.Exit:
			_animation.Play(this.starExitAnimation);
			break;
		}
	}

	public bool IsShown()
	{
		return this.gameObject.activeSelf;
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public enum StarAnimationType
	{
		AppearNormal,
		Awarded,
		Lost,
		Exit,
	}
}
