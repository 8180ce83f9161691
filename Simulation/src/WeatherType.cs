/// <summary>
/// Weather options none or snow, with none as the zero default.
/// </summary>
public enum WeatherType
{
	none,
	snow
}
