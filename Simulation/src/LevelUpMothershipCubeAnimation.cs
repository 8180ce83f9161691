/*
 * Plays a cube's open and close clips on the Animation component cached in OnEnable, posting a
 * Fabric sound event when each clip starts. Skip and close jump a playing clip to its end. A close
 * that starts fresh runs a coroutine that waits for the clip to stop and then calls the caller's
 * callback.
 */
using UnityEngine;
using System.Collections;

public class LevelUpMothershipCubeAnimation : MonoBehaviour {
	public string openAnimationName;
	public string closeAnimationName;
	private Animation _animation;
	private void OnEnable()
	{
		if(_animation == null)
		{
			_animation = GetComponent<Animation>();
		}
	}
	public void StartOpenAnimation()
	{
		Fabric.EventManager.Instance.PostEvent("UI_Menu_Buy_Ship_Open");
		_animation.Play(openAnimationName);
	}
	public void SkipOpenAnimation()
	{
		if(_animation.IsPlaying(openAnimationName))
		{
			_animation[openAnimationName].time = _animation[openAnimationName].length;
		}
	}
	public void ClosePage(System.Action a)
	{
		// A second ClosePage call during the close only fast-forwards the clip and drops its own
		// callback; the first call's monitor still invokes the first callback.
		if(_animation.IsPlaying(closeAnimationName))
		{
			_animation[closeAnimationName].time = _animation[closeAnimationName].length;
		}
		else
		{
			Fabric.EventManager.Instance.PostEvent("UI_Menu_Select_On");
			_animation.Play(closeAnimationName);
			StartCoroutine(CloseAnimationEndMonitor(a));
		}
	}
	IEnumerator CloseAnimationEndMonitor(System.Action a)
	{
		while(_animation.IsPlaying(closeAnimationName))
		{
			yield return null;
		}
		a();
	}
}
