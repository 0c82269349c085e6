/*
 * Replaces this object's renderer material for a weather mode and then tells other components on
 * the same object through an "OnChangeWeatherMode" message. The static method updates every active
 * instance and afterwards enables Water components for sunny or cloudy weather and disables them
 * otherwise.
 */
using UnityEngine;

public class MaterialWeather2 : MonoBehaviour
{
    public WeatherMode weatherMode;
    public Material SunyMaterial;
    public Material CloudyMaterial;
    public Material SnowMaterial;

    private MeshRenderer meshRenderer;
    
    private void Start() {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    public void SendWeatherMode(WeatherMode weatherMode)
    {
        // DontRequireReceiver means nothing fails when no component on this object handles the
        // message.
        gameObject.SendMessage ("OnChangeWeatherMode", weatherMode, SendMessageOptions.DontRequireReceiver);                                    
    }

    public void UpdateWeather() {

        // The renderer is fetched here as well, because the static method can call UpdateWeather
        // before this object's Start has run.
        if(meshRenderer == null) {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
        }

        switch (weatherMode)
        {
            case WeatherMode.Suny:
                meshRenderer.material = SunyMaterial;
                break;
            case WeatherMode.Cloudy:
                meshRenderer.material = CloudyMaterial;
                break;
            case WeatherMode.Snow:
                meshRenderer.material = SnowMaterial;
                break;
            default: break;
        }

        // The message is sent even for modes that changed no material.
        SendWeatherMode(weatherMode);
    }

    public static void SetAllMaterialComponentWeather(WeatherMode weatherMode)
    {
        Object[] objects = FindObjectsOfType(typeof(MaterialWeather2));

        foreach (Object obj in objects)
        {
            MaterialWeather2 materialWeather = obj as MaterialWeather2;
            materialWeather.weatherMode = weatherMode;
            materialWeather.UpdateWeather();
        }

        // Every mode other than Suny and Cloudy, for example Snow, turns water off.
        bool state = (weatherMode == WeatherMode.Suny || weatherMode == WeatherMode.Cloudy) ? true : false;

        Object[] waters = FindObjectsOfType(typeof(Water)); 
        foreach (Object obj in waters)
        {
            Water water = obj as Water;
            water.enabled = state;
        }
    }
}
