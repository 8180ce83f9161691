// Stand-in for the NGUI widget library: a tween of an object's local scale.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from;

    public Vector3 to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenScale>();
        }
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween.Restart();
        if (duration <= 0f)
        {
            go.transform.localScale = scale;
            tween.enabled = false;
        }
        return tween;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}
