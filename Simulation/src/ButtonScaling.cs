/*
 * Scales a target up by the hover factor while the pointer is over it and back to its starting
 * scale when the pointer leaves, using an eased NGUI TweenScale.
 */
using UnityEngine;

public class ButtonScaling : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public float duration = 0.2f;
    private bool mStarted;
    private Vector3 mScale;

    private void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }
            // The resting scale is captured once and used as the base for both hover states.
            mScale = tweenTarget.localScale;
        }
    }

    public void OnHover(bool isOver)
    {
        if (enabled)
        {
            if (!mStarted)
            {
                // Lets OnHover run correctly even if it fires before Unity calls Start.
                Start();
            }
            TweenScale.Begin(tweenTarget.gameObject, duration, (!isOver) ? mScale : Vector3.Scale(mScale, hover)).method = UITweener.Method.EaseInOut;
        }
    }
}
