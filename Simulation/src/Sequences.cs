/*
 * Plays a demo tween sequence on target: it rises while turning, then squashes, with a sideways
 * move across the whole run, looped back and forth four times.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
	public Transform target;

	void Start()
	{
		Sequence sequence = DOTween.Sequence();

		sequence.Append(target.DOMoveY(2f, 1f));					    //move
		sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1f));		//Rotate
		sequence.Append(target.DOScaleY(.2f, 1f));					    //scale
		// At this point Duration() is 2 s (1 s move plus 1 s scale), so the relative 4-unit X move
		// spans the whole sequence from time 0.
		sequence.Insert(0, target.DOMoveX(4f, sequence.Duration()).SetRelative()); //move

		// Four yoyo loops run forward, back, forward, back: 8 s in total, ending where the
		// sequence began.
		sequence.SetLoops(4, LoopType.Yoyo);
	}
}
