using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Ties a machine's hover blades together: each blade reports the offset of its thrust point
/// from the machine's centre of mass and reads back the lowest one, and a blade that is enabled
/// again, or a teleport, takes the machine's starting hover height: half the blades' mean maximum
/// hover height.
/// </summary>
internal sealed class BladeManager
{
    CubeHoverBlade[] _blades = new CubeHoverBlade[0];
    float _lowestCOMOffset;
    bool _hasCOMOffset;

    public void Initialize(GameObject root, ITicker ticker)
    {
        _blades = root.GetComponentsInChildren<CubeHoverBlade>(true);
        for (int i = 0; i < _blades.Length; i++)
        {
            _blades[i].manager = this;
        }
    }

    public float GetHoverHeight(CubeHoverBlade blade)
    {
        if (_blades.Length == 0)
        {
            return blade != null ? blade.maxHoverHeight / 2f : 0f;
        }
        float sum = 0f;
        for (int i = 0; i < _blades.Length; i++)
        {
            sum += _blades[i].maxHoverHeight;
        }
        return sum / _blades.Length / 2f;
    }

    public void ReportCOMOffset(float offset)
    {
        if (!_hasCOMOffset || offset < _lowestCOMOffset)
        {
            _lowestCOMOffset = offset;
            _hasCOMOffset = true;
        }
    }

    public float GetLowestCOMOffset()
    {
        return _lowestCOMOffset;
    }
}
