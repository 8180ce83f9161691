// Stand-in for the NGUI widget library: the base of its tweens, which move a value from a start to
// an end over a duration on the engine clock.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public Method method = Method.Linear;

    public float duration = 1f;

    private float _elapsed;

    protected void Restart()
    {
        _elapsed = 0f;
        enabled = true;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(_elapsed / duration) : 1f;
        OnUpdate(Ease(t));
        if (t >= 1f)
        {
            enabled = false;
        }
    }

    private float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn:
                return t * t;
            case Method.EaseOut:
                return 1f - (1f - t) * (1f - t);
            case Method.EaseInOut:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default:
                return t;
        }
    }

    protected abstract void OnUpdate(float factor);
}
