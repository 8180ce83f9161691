using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Ties a machine's hover blades together: each blade reports the offset of its thrust point
/// from the machine's centre of mass and reads back the lowest one, and a blade that is enabled
/// again, or a teleport, takes the machine's starting hover height: half the blades' mean maximum
/// hover height. Each tick tells the blades how many of them are active, the count each blade's
/// share of the forces is divided by.
/// </summary>
internal sealed class BladeManager : ITickable
{
    CubeHoverBlade[] _blades = new CubeHoverBlade[0];
    float _lowestCOMOffset;
    bool _hasCOMOffset;
    int _activeCount;

    public void Initialize(GameObject root, ITicker ticker)
    {
        _blades = root.GetComponentsInChildren<CubeHoverBlade>(true);
        for (int i = 0; i < _blades.Length; i++)
        {
            _blades[i].manager = this;
        }
        if (_blades.Length > 0)
        {
            ticker.Add(this);
        }
    }

    public void Tick(float deltaSec)
    {
        int activeCount = 0;
        for (int i = 0; i < _blades.Length; i++)
        {
            if (_blades[i] != null && _blades[i].gameObject.activeSelf)
            {
                activeCount++;
            }
        }
        if (activeCount != _activeCount)
        {
            _activeCount = activeCount;
            for (int i = 0; i < _blades.Length; i++)
            {
                if (_blades[i] != null)
                {
                    _blades[i].numHoverBlades = activeCount;
                }
            }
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
