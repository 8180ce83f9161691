/*
 * The HUD readout of a robot's altitude: shows the height its altitude ticker measures, rounded,
 * and shows itself only while the robot is active.
 */
using UnityEngine;

public sealed class AltimeterHud : MonoBehaviour
{
    public UILabel altitudeLabel;

    AltitudeTicker _altimeter;

    internal void SetAltimeterManager(AltitudeTicker altimeter, AltimeterManager altimeterManager)
    {
        _altimeter = altimeter;
        _altimeter.Subscribe(OnAltitudeChanged, OnActiveChanged);
    }

    void OnAltitudeChanged(float altitude)
    {
        altitudeLabel.text = Mathf.RoundToInt(altitude).ToString();
    }

    void OnActiveChanged(bool active)
    {
        gameObject.SetActive(active);
    }

    void OnDestroy()
    {
        if (_altimeter != null)
        {
            _altimeter.Unsubscribe(OnAltitudeChanged, OnActiveChanged);
        }
    }
}
