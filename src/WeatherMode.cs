/// <summary>
/// Погода, которую TerrainWeather, MaterialWeather и MaterialWeather2 показывают текстурами и материалами.
/// </summary>
public enum WeatherMode
{
    Suny,
    Cloudy,
    Snow
}
