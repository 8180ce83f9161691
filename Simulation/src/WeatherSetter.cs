/*
 * When the scene starts, this component passes the weather type chosen in the inspector to the
 * injected WeatherNotifier, so the level's weather is set once.
 */
using Svelto.IoC;
using UnityEngine;

public class WeatherSetter : MonoBehaviour
{
    [Inject]
    internal WeatherNotifier weatherManager
    {
        private get
        {
            return _weatherManager;
        }
        set
        {
            _weatherManager = value;
        }
    }
    private WeatherNotifier _weatherManager;
    public WeatherType weatherType;

    private void Start()
    {
        this.weatherManager.SetWeather(this.weatherType);
    }
}
