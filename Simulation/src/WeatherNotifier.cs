using System;

/// <summary>
/// Replays the latest weather to each new subscriber, so late listeners start in sync without
/// waiting for a change.
/// </summary>
internal sealed class WeatherNotifier
{
    WeatherType _weather;
    event Action<WeatherType> _onWeatherChanged = delegate { };

    public void SetWeather(WeatherType weather)
    {
        _weather = weather;
        _onWeatherChanged(_weather);
    }

    public void Subscribe(Action<WeatherType> listener)
    {
        _onWeatherChanged += listener;
        // Invokes every subscriber, not just the new one, so existing listeners hear the current
        // weather again.
        _onWeatherChanged(_weather);
    }

    public void Unsubscribe(Action<WeatherType> listener) { _onWeatherChanged -= listener; }
}
