/*
 * Swaps the main texture of an assigned material for a weather mode. The static entry point first
 * forwards the mode to MaterialWeather2 and then updates every active MaterialWeather, so one call
 * covers both kinds.
 */
using UnityEngine;

public class MaterialWeather : MonoBehaviour
{
    public Material material;
    public WeatherMode weatherMode;
    public Texture Suny;
    public Texture Cloudy;
    public Texture Snow;



    public static void SetAllMaterialComponentWeather(WeatherMode weatherMode)
    {
        MaterialWeather2.SetAllMaterialComponentWeather(weatherMode);

        Object[] objects = FindObjectsOfType(typeof(MaterialWeather));

        foreach (Object obj in objects)
        {
            MaterialWeather materialWeather = obj as MaterialWeather;
            materialWeather.weatherMode = weatherMode;
            materialWeather.UpdateWeather();
        }
    }
    


    /// <summary>
    /// Modes with no case leave the current texture in place.
    /// </summary>
    public void UpdateWeather()
    {

        switch (weatherMode)
        {
            case WeatherMode.Suny:
                {
                    // This changes the assigned Material object itself, so every renderer using
                    // that material shows the new texture.
                    material.mainTexture = Suny;
                    break;
                }
            case WeatherMode.Cloudy:
                {
                    material.mainTexture = Cloudy;
                    break;
                }

            case WeatherMode.Snow:
                {
                    material.mainTexture = Snow;
                    break;
                }

            default: break;
        }
    }
}
