/*
 * Controls the quality level and the sun's shadows. Shadows are soft only while both flags are
 * true, one set by the weather calls and one by the texture calls, and every setter reapplies the
 * pair at once. While automaticQuality is on, Update lowers the level by one when the smoothed
 * frame rate falls under minFPS, at most once per secondsBetweenLevels and never below 0.
 */
using UnityEngine;

/// <summary>
/// Уровень качества и тени солнца: погода и режим текстур включают и выключают тени.
/// </summary>
public class QualityPavilion : MonoBehaviour
{
    public enum Quality { Low, Medium, Fine, Exelent }

    public Light sunLight;
    public bool automaticQuality = true;
    public float minFPS = 20.0f;
    public float secondsBetweenLevels = 2.0f;

    private bool shadowWeather = true;
    private bool shadowTexture = true;
    private float timeLastLevel;

    public void DisableAutomaticQuality()
    {
        automaticQuality = false;
    }

    public void SetQuality(Quality quality)
    {
        QualitySettings.SetQualityLevel((int)quality, true);
    }

    public void EnableShadow() { shadowWeather = true; UpdateShadows(); }

    public void DisableShadow() { shadowWeather = false; UpdateShadows(); }

    public void EnableShadowsWithTexture() { shadowTexture = true; UpdateShadows(); }

    public void DisableShadowsWithTexture() { shadowTexture = false; UpdateShadows(); }

    private void UpdateShadows()
    {
        sunLight.shadows = shadowWeather && shadowTexture ? LightShadows.Soft : LightShadows.None;
    }

    private void Update()
    {
        int level = QualitySettings.GetQualityLevel();
        // For example, smoothDeltaTime 0.0625 means 16 fps, which is under 20, so level 3 drops to
        // 2; the next drop waits at least two seconds.
        if (automaticQuality && level > 0 && Time.time - timeLastLevel >= secondsBetweenLevels && 1 / Time.smoothDeltaTime < minFPS)
        {
            QualitySettings.SetQualityLevel(level - 1, false);
            timeLastLevel = Time.time;
        }
    }
}
