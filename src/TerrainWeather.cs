using UnityEngine;

[ExecuteInEditMode]
public class TerrainWeather : MonoBehaviour
{
    

    public WeatherMode weatherMode;

    public Texture2D[] Suny;
    public Texture2D[] Cloudy;
    public Texture2D[] Snow;
    
    

public static void SetAllTerrainsComponentWeather(WeatherMode weatherMode)
{
    Object[] objects = FindObjectsOfType(typeof(TerrainWeather));

    foreach (Object go in objects)
    {
        TerrainWeather go1 = go as TerrainWeather;

        go1.weatherMode = weatherMode;
        
        go1.UpdateWeather();
    }
}


    void Start()
    {
        UpdateWeather(); 
    }

    void OnEnable() {
        UpdateWeather();
    }


    private void SetSplatPrototypes(Texture2D[] texturies)
    {
        Terrain terrain = GetComponent<Terrain>();
        if (terrain == null)
            terrain = Terrain.activeTerrain;

        if (terrain == null || texturies==null)
            return;

        SplatPrototype[] curSplats = terrain.terrainData.splatPrototypes;

        //You should not change texture count of Terrain Surface

        if (texturies.Length != curSplats.Length)
        {
            Debug.LogError("texturies.Length!=curSplats.Length");
            return;
        }

        int numSplats = curSplats.Length;
        SplatPrototype[] splats = new SplatPrototype[numSplats];

        for (int i = 0; i < numSplats; i++)
        {
            if (texturies[i] != null)
            {
                splats[i] = new SplatPrototype();
                
                splats[i].texture = texturies[i];
                splats[i].tileSize = curSplats[i].tileSize;
                splats[i].tileOffset = curSplats[i].tileOffset;
            }
            else
            {
                splats[i] = curSplats[i];
            }
        }

        terrain.terrainData.splatPrototypes = splats;
    }

    public void UpdateWeather()
    {
        switch (weatherMode)
        {
            case WeatherMode.Suny:
                {
                    SetSplatPrototypes(Suny);
                    break;
                }
            case WeatherMode.Cloudy:
                {
                    SetSplatPrototypes(Cloudy);
                    break;
                }

            case WeatherMode.Snow:
                {
                    SetSplatPrototypes(Snow);
                    break;
                }

            default: break;
        }
    }

}
