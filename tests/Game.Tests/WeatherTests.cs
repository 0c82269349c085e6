/*
 * Checks, in both menus, that picking a season and then a weather under Settings changes the
 * scene: light intensities, skybox, fog, sun flare, terrain and roof and lawn textures, the pond,
 * rain and snow particles, camera sound and shadows. Each test builds a fresh Driver and chains
 * Run calls of frame waits and icon presses. The assertions then read the live scene through
 * static lookups and RenderSettings, so each result reflects only the presses made before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Settings > Seasons in both menus: the weather changes the lights, the sky, the textures and the effects.</summary>
public class WeatherTests
{
    static Driver Seasons(string menu, string season)
    {
        // Waits 40 frames, then presses Settings, Seasons and the season icon; the returned Driver
        // lets the caller chain the weather press.
        return new Driver(menu).Run("frames 40", "press icoSettings", "press icoSeasons", "press " + season);
    }

    /// <summary>
    /// Texture names of the active terrain's splat slots in slot order, so one assert checks every
    /// slot, e.g. {"GrassSummer", "Earth"}.
    /// </summary>
    static string[] Splats() { return Terrain.activeTerrain.terrainData.splatPrototypes.Select(s => s.texture.name).ToArray(); }
    static float Intensity(string name) { return Driver.Get<Light>(name).intensity; }
    static string Roof() { return Driver.Get<MaterialWeather>("Pavilion").material.mainTexture.name; }
    static string Lawn() { return Driver.Get<MeshRenderer>("Lawn").material.name; }
    /// <summary>
    /// An effect counts as falling only when both its emitter and its renderer are enabled; either
    /// one alone reads false.
    /// </summary>
    static bool Raining(string name) { return Driver.Get<ParticleEmitter>(name).enabled && Driver.Get<ParticleRenderer>(name).enabled; }

    [Theory, InlineData("menu1"), InlineData("menu2")]
    public void SummerSunnyAfterCloudy(string menu)
    {
        // Cloudy is pressed before sunny, so these asserts show that sunny undoes cloudy's dimmer
        // light, missing flare and fog.
        Driver d = Seasons(menu, "iconSummer").Run("press icoCloudy", "press icoSunny");
        Assert.Equal(0.5f, Intensity("Directional light main"));
        Assert.Equal(0.05f, Intensity("Back light"));
        Assert.Equal("sunnySkyBox", RenderSettings.skybox.name);
        Assert.Equal(menu == "menu2", RenderSettings.fog); // menu 2 keeps a light fog
        Assert.Equal("sunnyFlare", Driver.Get<Light>("Directional light main").flare.name);
        Assert.Equal(new[] { "GrassSummer", "Earth" }, Splats());
        Assert.Equal("RoofSuny", Roof());
        Assert.Equal("LawnSuny", Lawn());
        Assert.True(Driver.Get<Water>("Pond").enabled);
        Assert.False(Raining("Snow") || Raining("Rain FPC"));
        Assert.True(Driver.Get<AudioSource>("Main Camera").isPlaying);
    }

    [Theory, InlineData("menu1"), InlineData("menu2")]
    public void SummerCloudy(string menu)
    {
        Seasons(menu, "iconSummer").Run("press icoCloudy");
        Assert.Equal(0.3f, Intensity("Directional light main"));
        Assert.Equal(0f, Intensity("Back light"));
        Assert.Equal("cloudySkyBox", RenderSettings.skybox.name);
        Assert.True(RenderSettings.fog);
        // Compared to four decimals: menu2 expects 0.01, menu1 expects 0.06 / 1.1, about 0.0545.
        Assert.Equal(menu == "menu2" ? 0.01f : 0.06f / 1.1f, RenderSettings.fogDensity, 4);
        Assert.Null(Driver.Get<Light>("Directional light main").flare);
        Assert.Equal(new[] { "GrassCloudy", "EarthCloudy" }, Splats());
        Assert.Equal("RoofCloudy", Roof());
        Assert.Equal("LawnCloudy", Lawn());
    }

    [Theory, InlineData("menu1"), InlineData("menu2")]
    public void SummerRainTurnsOnTheRainOfThePlayersCamera(string menu)
    {
        Driver d = Seasons(menu, "iconSummer").Run("press icoRain");
        Assert.True(Raining("Rain FPC"));
        // Only the player camera's rain starts; the animated rain stays off.
        Assert.False(Raining("Rain Animated"));
        Assert.True(RenderSettings.fog);
        Assert.Equal(new[] { "GrassCloudy", "EarthCloudy" }, Splats());
        // The selected rain icon is pressed before sunny, and sunny must then stop the camera
        // rain.
        d.Run("press icoRainSelected", "press icoSunny");
        Assert.False(Raining("Rain FPC"));
    }

    /// <summary>
    /// Each menu reaches winter through a different weather, but the ground, pond and sound results
    /// are the same.
    /// </summary>
    [Theory, InlineData("menu1", "icoSunny"), InlineData("menu2", "icoCloudy")]
    public void WinterSnowsTheGroundStopsTheWaterAndTheSound(string menu, string weather)
    {
        Seasons(menu, "iconWinter").Run("press " + weather);
        Assert.Equal(new[] { "GrassSnow", "EarthSnow" }, Splats());
        Assert.Equal("RoofSnow", Roof());
        Assert.Equal("LawnSnow", Lawn());
        Assert.False(Driver.Get<Water>("Pond").enabled);
        Assert.False(Driver.Get<AudioSource>("Main Camera").isPlaying);
    }

    [Theory, InlineData("menu1"), InlineData("menu2")]
    public void WinterSnowFallsUntilASummerWeather(string menu)
    {
        Driver d = Seasons(menu, "iconWinter").Run("press icoSnow");
        Assert.True(Raining("Snow"));
        Assert.True(Snow.isCurrentActive);
        // The back icon returns to the season choice; a summer weather must clear both the snow
        // particles and the static Snow flag.
        d.Run("press icoRigthButtonBackSpace", "press iconSummer", "press icoCloudy");
        Assert.False(Raining("Snow"));
        Assert.False(Snow.isCurrentActive);
    }

    [Fact]
    public void EachTerrainTakesItsOwnTexturesAndAnUnassignedSlotKeepsItsOwn()
    {
        Driver d = new Driver().Run("frames 40");
        GameObject hill = new GameObject("Hill");
        // A second terrain with a single splat slot, whose own TerrainWeather arrays supply its
        // texture for each weather.
        hill.AddComponent<Terrain>().terrainData = new TerrainData { splatPrototypes = new[] { new SplatPrototype { texture = GameScene.Blank("HillGrass", 512, 512) } } };
        TerrainWeather weather = hill.AddComponent<TerrainWeather>();
        weather.Suny = new[] { GameScene.Blank("HillGrass", 512, 512) };
        weather.Cloudy = new[] { GameScene.Blank("HillCloudy", 512, 512) };
        weather.Snow = new[] { GameScene.Blank("HillSnow", 512, 512) };
        // With slot 1 of the main terrain's cloudy array cleared, cloudy changes only slot 0, so
        // the result is {"GrassCloudy", "Earth"}.
        Driver.Get<TerrainWeather>("Terrain").Cloudy[1] = null;

        d.Run("press icoSettings", "press icoSeasons", "press iconSummer", "press icoCloudy");
        Assert.Equal("HillCloudy", hill.GetComponent<Terrain>().terrainData.splatPrototypes[0].texture.name);
        Assert.Equal(new[] { "GrassCloudy", "Earth" }, Splats());
    }

    [Fact]
    public void Menu2ShadowsFollowTheWeather()
    {
        // In menu2, rain turns the sun's shadows off, sunny makes them soft, and winter snow turns
        // them off again.
        Driver d = Seasons("menu2", "iconSummer").Run("press icoRain");
        Light sun = Driver.Get<Light>("Directional light main");
        Assert.Equal(LightShadows.None, sun.shadows);
        d.Run("press icoSunny");
        Assert.Equal(LightShadows.Soft, sun.shadows);
        d.Run("press icoRigthButtonBackSpace", "press iconWinter", "press icoSnow");
        Assert.Equal(LightShadows.None, sun.shadows);
    }
}
