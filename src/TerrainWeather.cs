/*
 * Swaps a terrain's splat textures for a weather mode. Because of ExecuteInEditMode it also
 * updates in the editor whenever the component starts or is enabled. The static method applies one
 * mode to every active instance, and each instance writes the matching texture set to its own
 * terrain or, if it has none, to the active terrain.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainWeather : MonoBehaviour
{
    

    public WeatherMode weatherMode;

    public Texture2D[] Suny;
    public Texture2D[] Cloudy;
    public Texture2D[] Snow;
    
    

/// <summary>
/// Each instance stores the mode before updating, so a later enable reapplies the same weather.
/// </summary>
public static void SetAllTerrainsComponentWeather(WeatherMode weatherMode)
{
    Object[] objects = FindObjectsOfType(typeof(TerrainWeather));

    foreach (Object obj in objects)
    {
        TerrainWeather terrainWeather = obj as TerrainWeather;

        terrainWeather.weatherMode = weatherMode;
        
        terrainWeather.UpdateWeather();
    }
}


    void Start()
    {
        UpdateWeather(); 
    }

    void OnEnable() {
        UpdateWeather();
    }


    /// <summary>
    /// The array must match the terrain's current splat count slot for slot. For example, with
    /// three layers and Snow = [a, null, b], layers 0 and 2 get new textures and layer 1 keeps its
    /// existing prototype.
    /// </summary>
    private void SetSplatPrototypes(Texture2D[] textures)
    {
        Terrain terrain = GetComponent<Terrain>();
        if (terrain == null)
            terrain = Terrain.activeTerrain;

        // A missing terrain or an unassigned texture set changes nothing.
        if (terrain == null || textures==null)
            return;

        SplatPrototype[] curSplats = terrain.terrainData.splatPrototypes;

        //You should not change texture count of Terrain Surface

        if (textures.Length != curSplats.Length)
        {
            // A count mismatch is only logged, and the terrain keeps its current splats.
            Debug.LogError("textures.Length!=curSplats.Length");
            return;
        }

        int numSplats = curSplats.Length;
        SplatPrototype[] splats = new SplatPrototype[numSplats];

        for (int i = 0; i < numSplats; i++)
        {
            if (textures[i] != null)
            {
                // New prototypes carry over only tile size and offset from the old layer; other
                // settings keep their defaults.
                splats[i] = new SplatPrototype();
                
                splats[i].texture = textures[i];
                splats[i].tileSize = curSplats[i].tileSize;
                splats[i].tileOffset = curSplats[i].tileOffset;
            }
            else
            {
                splats[i] = curSplats[i];
            }
        }

        // The array is written back to terrainData, so every terrain sharing that data sees the
        // change.
        terrain.terrainData.splatPrototypes = splats;
    }

    /// <summary>
    /// Modes with no case leave the splats unchanged.
    /// </summary>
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
