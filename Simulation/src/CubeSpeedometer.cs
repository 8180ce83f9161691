/*
 * The speedometer cube: once a robot's speedometer ticker is set up it hands itself to each of
 * these cubes, which keep the last speed it measured while the robot is active.
 */
using UnityEngine;

public sealed class CubeSpeedometer : MonoBehaviour
{
    SpeedometerTicker _speedometer;

    public float speed { get; private set; }

    internal void SetSpeedometerManager(SpeedometerTicker speedometer)
    {
        _speedometer = speedometer;
        _speedometer.Subscribe(OnSpeedChanged, OnActiveChanged);
    }

    void OnSpeedChanged(float newSpeed)
    {
        speed = newSpeed;
    }

    void OnActiveChanged(bool active)
    {
        if (!active)
        {
            speed = 0f;
        }
    }

    void OnDestroy()
    {
        if (_speedometer != null)
        {
            _speedometer.Unsubscribe(OnSpeedChanged, OnActiveChanged);
        }
    }
}
