/*
 * The HUD readout of a robot's speed: shows the speed its speedometer ticker measures, rounded,
 * and shows itself only while the robot is active.
 */
using UnityEngine;

public sealed class SpeedometerHud : MonoBehaviour
{
    public UILabel speedLabel;

    SpeedometerTicker _speedometer;

    internal void SetSpeedometerManager(SpeedometerTicker speedometer, AltimeterManager altimeterManager)
    {
        _speedometer = speedometer;
        _speedometer.Subscribe(OnSpeedChanged, OnActiveChanged);
    }

    void OnSpeedChanged(float speed)
    {
        speedLabel.text = Mathf.RoundToInt(speed).ToString();
    }

    void OnActiveChanged(bool active)
    {
        gameObject.SetActive(active);
    }

    void OnDestroy()
    {
        if (_speedometer != null)
        {
            _speedometer.Unsubscribe(OnSpeedChanged, OnActiveChanged);
        }
    }
}
