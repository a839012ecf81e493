/*
 * Sets scene lighting, camera background, fog, sky particle speed and cloud colour from a list of
 * themes keyed by type, switching themes on game events and powerup changes. Every change goes
 * through SetNewTheme, which finds the theme, records it as current, and then either applies it at
 * once or starts a blend coroutine. Starting a blend first stops any blend already running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnviroThemeController : MonoBehaviour, IGameEventListner
{
    public EnviroThemeType currentTheme;
    /// <summary>
    /// True while the speed boost is active. It blocks every powerup theme change except speed
    /// boost ones, and a reset clears it.
    /// </summary>
    bool lockPoerupTheme = false;

    public Light mainLight;
    public Camera mainCamera;
    public ParticleSystem sky;
    ParticleSystem.MainModule _skyMainModule;
    public Material cloudMaterial;

    public List<EnvitoTheme> themes = new List<EnvitoTheme>();

    float smothTransitionTime = 1f;

    void Awake()
    {
        _skyMainModule = sky.main;
        // forceChange makes the initial theme apply at once even if currentTheme already holds
        // InitGame from its serialized value.
        SetNewTheme(EnviroThemeType.InitGame, 0f, true);
    }

    public void OnResetAndLoadMainScreen(MsgResetAndLoadMainScreen data)
    {
        lockPoerupTheme = false;
        SetNewTheme(EnviroThemeType.InitGame, 1f);
    }

    public void OnStartRun(MsgStartRun data)
    {
        SetNewTheme(EnviroThemeType.InGame, smothTransitionTime);
    }

    public void OnPauseGame(MsgPauseGame data)
    {

    }

    public void OnPlayerKilled(MsgOnPlayerKilled data)
    {
        SetNewTheme(EnviroThemeType.OnKilled, 1f);
    }

    public void OnRevive(MsgRevive data)
    {
        SetNewTheme(EnviroThemeType.InGame, 1f);
    }

    public void SetPowerupTheme(PowerupType powerup, bool isActivated)
    {
        // Example: the speed boost is on and then the jet activates. The lock is true, so the jet
        // theme is skipped, and the jet's later end is skipped too.
        if (powerup != PowerupType.SpeedBoost && lockPoerupTheme)
        {
            return;
        }

        switch (powerup)
        {
            case PowerupType.Jet:
                if (isActivated)
                {
                    SetNewTheme(EnviroThemeType.Jetpack, smothTransitionTime);
                }
                else
                {
                    BackToDefault(EnviroThemeType.Jetpack);
                }
                break;
            case PowerupType.SpeedBoost:
                if (isActivated)
                {
                    SetNewTheme(EnviroThemeType.SpeedBoost, smothTransitionTime);
                    lockPoerupTheme = true;
                }
                else
                {
                    BackToDefault(EnviroThemeType.SpeedBoost);
                    lockPoerupTheme = false;
                }
                break;
        }
    }

    /// <summary>
    /// Reverts only when the theme being left is still current. For example, a jet ending after the
    /// player was killed leaves the OnKilled theme in place.
    /// </summary>
    public void BackToDefault(EnviroThemeType from)
    {
        if (currentTheme == from)
        {
            SetNewTheme(EnviroThemeType.InGame, 2f);
        }
    }

    public void SetNewTheme(EnviroThemeType type, float changeTime, bool forceChange = false)
    {
        // A repeated request for the active theme is ignored unless forced, so a blend already
        // heading toward that theme is not restarted.
        if (type == currentTheme && !forceChange)
        {
            return;
        }

        // SingleOrDefault throws if two themes share a type. If the type is missing, the current
        // theme and the visuals stay as they are.
        EnvitoTheme newTheme = themes.SingleOrDefault(o => o.name == type);
        if (newTheme != null)
        {
            // Only the string overload stops coroutines that were started by name, as the one
            // below is. An instant change also cancels a running blend that would otherwise
            // overwrite it on later frames.
            StopCoroutine("ApplyThemeOverTime");

            currentTheme = type;
            if (changeTime == 0f)
            {
                ApplyThemeNow(newTheme);
            }
            else
            {
                StartCoroutine("ApplyThemeOverTime", changeTime);
            }
        }
    }

   
    /// <summary>
    /// Blends from whatever values are live now, so an interrupted blend resumes smoothly from its
    /// midpoint, and ends on the target values.
    /// </summary>
    IEnumerator ApplyThemeOverTime(float time)
    {
        float elapsedTime = 0f;

        float _currentLightIntensity = mainLight.intensity;
        Color _currentLightColor = mainLight.color;
        Color _currentBackgroundColor = mainCamera.backgroundColor;
        Color _currentFogColor = RenderSettings.fogColor;
        float _currentFogStart = RenderSettings.fogStartDistance;
        float _currentShySpeed = _skyMainModule.simulationSpeed;
        Color _currentCloudColor = cloudMaterial.color;

        // Reads currentTheme, which SetNewTheme assigns before it starts this coroutine.
        EnvitoTheme newTheme = themes.SingleOrDefault(o => o.name == currentTheme);

        // Example: a time of 1 with 0.25 s frames writes t = 0, 0.25, 0.5 and 0.75. A negative
        // time skips the loop entirely.
        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            mainLight.intensity = Mathf.Lerp(_currentLightIntensity, newTheme.lightIntensity, t);
            mainLight.color = Color.Lerp(_currentLightColor, newTheme.lightColor, t);
            mainCamera.backgroundColor = Color.Lerp(_currentBackgroundColor, newTheme.bckColor, t);
            RenderSettings.fogColor = Color.Lerp(_currentFogColor, newTheme.fogColor, t);
            RenderSettings.fogStartDistance = Mathf.Lerp(_currentFogStart, newTheme.fogStart, t);
            _skyMainModule.simulationSpeed = Mathf.Lerp(_currentShySpeed, newTheme.skySpeed, t);
            cloudMaterial.color = Color.Lerp(_currentCloudColor, newTheme.cloudColor, t);

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // t stays below 1 inside the loop, so this last write is what lands exactly on the target
        // values.
        ApplyThemeNow(newTheme);
    }

    private void ApplyThemeNow(EnvitoTheme theme)
    {
        mainLight.intensity = theme.lightIntensity;
        mainLight.color = theme.lightColor;
        mainCamera.backgroundColor = theme.bckColor;
        RenderSettings.fogColor = theme.fogColor;
        RenderSettings.fogStartDistance = theme.fogStart;
        _skyMainModule.simulationSpeed = theme.skySpeed;
        cloudMaterial.color = theme.cloudColor;
    }
}

/// <summary>
/// One entry per theme type, filled in the inspector through the serialized themes list.
/// </summary>
[Serializable]
public class EnvitoTheme
{
    public EnviroThemeType name;
    public float lightIntensity;
    public Color lightColor;
    public Color bckColor;
    public float fogStart;
    public float skySpeed;
    public Color cloudColor;
    public Color fogColor;
}
