using UnityEngine;

internal sealed class SwayController : Svelto.Ticker.ITickable
{
    private float _range = 1000f;
    private float _swayOffset;
    private float _phase;

    public void SetRange(float range) { _range = range; }

    public float GetRange() { return _range; }

    public Vector3 ApplyHeightOffset(Vector3 position, float height)
    {
        // Sway shifts the height before clamping into 0..range, so the factor changes over time
        // even at a fixed height.
        float d = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(height + _swayOffset, 0f, _range), _range, InterpollationCurve.SharpInverseSquare);
        float n = position.y * d;
        // Only y is scaled; x and z are kept as they were.
        Vector3 v = position - new Vector3(0, position.y, 0) + Vector3.up * n;
        return v;
    }

    public Vector3 ApplyHeightOffset(Vector3 position, float height, float rangeScale)
    {
        // The range is scaled for this call only; _range is left unchanged.
        float d = _range * rangeScale;
        float r = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(height + _swayOffset, 0f, d), d, InterpollationCurve.SharpInverseSquare);
        float n = position.y * r;
        Vector3 v = position - new Vector3(0, position.y, 0) + Vector3.up * n;
        return v;
    }

    public float ApplyHeightOffset(float value, float height)
    {
        float d = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(height + _swayOffset, 0f, _range), _range, InterpollationCurve.SharpInverseSquare);
        float n = value * d;
        return n;
    }

    public void Tick(float deltaTime)
    {
        // At 50 degrees per second one full sway cycle takes 7.2 seconds; the offset swings
        // between -10 and 10.
        _phase += deltaTime * 50;
        _swayOffset = 10 * Mathf.Sin(Mathf.Deg2Rad * _phase);
    }

    public float GetSwayAtHeight(float height)
    {
        // The weight is one minus the curve value, so at height 0 the factor is 1 - f(0) and at
        // the top of the range it is 1 - f(range).
        float d = 1 - CurveInterpolator.ComputeInterpolation(Mathf.Clamp(height, 0f, _range), _range, InterpollationCurve.SharpInverseSquare);
        float n = _swayOffset * d;
        return n;
    }
}
