/*
 * Switches the scene between time-of-day presets: camera background, linear fog, and global shader
 * colors and keywords. Presets are found by name and weather. ChangeTimeOfDay transitions from the
 * last applied preset to the new one and then records the new one as current. In play mode fog and
 * shader values move through coroutines that take one step per fixed update. In edit mode fog and
 * part of the shader state are set at once. The camera background always goes through DOTween's
 * DOColor.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class TimeOfDayColorController : MonoBehaviour {
    [SerializeField]
    [Header("Настройки для тестов:")]
    private TimeOfDayColorParameters _TestTimeOfDay;
    [SerializeField]
    [Header("Настройки цвета и тумана для: утро/день/вечер/ночь")]
    private TimeOfDayColorParameters[]  _TimeOfDayColorParameters;

    private int CurrentTimeOfDayNumber;
    /// <summary>
    /// Last applied preset, used as the start point of every transition. It stays null until the
    /// first change.
    /// </summary>
    private TimeOfDayColorParameters CurrentTimeOfDay;
    [SerializeField]
    private float _TweenTime= 2;

    /// <summary>
    /// Этот метод можно будет вызвать 
    /// через Playmaker по имени времени дня (определяется вручную при создании параметров времени суток)
    /// </summary>
    public void ChangeTimeOfDayByNameOnly(string name)
    {
        ChangeTimeOfDayByName(name);
    }

    public void ChangeTimeOfDayByName(string name, TimeOfDayColorParameters.WeatherType weather = TimeOfDayColorParameters.WeatherType.sunny)
    {
        // Every entry matching both name and weather is applied in array order, so with duplicates
        // the last one becomes current. With no match nothing changes.
        foreach (var set in _TimeOfDayColorParameters )
        {
            if (set.Name == name && set.WeatherAtTime == weather)
            {
                ChangeTimeOfDay(set);
            }
        }
    }

    public void ChangeTimeOfDay(TimeOfDayColorParameters TimeOfDay)
    {
        // On the first call the start and target are the same preset, so the transitions just hold
        // the target values.
        if (CurrentTimeOfDay == null)
        {
            CurrentTimeOfDay = TimeOfDay;
        }
        // Camera.main must exist or this throws.
        Camera.main.DOColor(TimeOfDay.CameraBackgroundColor, _TweenTime); 
        ChangeFog(TimeOfDay.FogColor, TimeOfDay.FogStart, TimeOfDay.FogEnd, true, _TweenTime, CurrentTimeOfDay.FogColor, CurrentTimeOfDay.FogStart,
            CurrentTimeOfDay.FogEnd);
        // DayColorMultiply only picks a shader keyword, so that part switches instantly rather
        // than blending.
        ChangeColorOfShaders(TimeOfDay.DayColor, TimeOfDay.DayColorMultiply, TimeOfDay.LightmapOpacity,
            TimeOfDay.HighlightsLightnessAmount, TimeOfDay.HighlightsColor, TimeOfDay.NightColorForUnlits, 
            true, _TweenTime, CurrentTimeOfDay.DayColor, CurrentTimeOfDay.LightmapOpacity,
                CurrentTimeOfDay.HighlightsLightnessAmount, CurrentTimeOfDay.HighlightsColor, 
                CurrentTimeOfDay.NightColorForUnlits);

        // The new preset is stored right after the transitions start, so a call made
        // mid-transition starts from this preset's values.
        CurrentTimeOfDay = TimeOfDay;
    }

    private void ChangeColorOfShaders(Color DayColor, bool Multiply, float LightmapOpacity, 
    float NewHlAmount, Color NewHlColor, Color NewNightColor, bool Tween = false, float time = 2, 
        Color CurrentColor = new Color(), float CurrentLightmapOpacity = 1, float CurrentHlAmount = 0.5f, Color CurrentHlColor = new Color(),
        Color CurrentNightColor = new Color())
    {
        // The two keywords are kept mutually exclusive: exactly one of COLOR_MULTIPLY and
        // COLOR_NORMAL is enabled globally.
        if (Multiply)
        {
            Shader.EnableKeyword("COLOR_MULTIPLY");
            Shader.DisableKeyword("COLOR_NORMAL");
        }
        else
        {
            Shader.EnableKeyword("COLOR_NORMAL");
            Shader.DisableKeyword("COLOR_MULTIPLY");
        }

        // Outside play mode only _TimeOfDayColor and _LM_opacity are set. Highlight and night
        // colors are written only by the play-mode transition.
        if (!Application.isPlaying)
        {
            Shader.SetGlobalColor("_TimeOfDayColor", DayColor);
            // The opacity is clamped and inverted before it reaches the shader. For example, 0.3
            // is written as 0.7, and 1 is written as 0.
            Shader.SetGlobalFloat("_LM_opacity", 1f - Mathf.Clamp01(LightmapOpacity));
        }
        else
        {
            StartCoroutine(TweenShaderColorAndLMOpacity(CurrentColor, DayColor,CurrentLightmapOpacity ,LightmapOpacity,
            CurrentHlAmount, NewHlAmount,
                CurrentHlColor, NewHlColor, CurrentNightColor, NewNightColor, time)
                );
        }
    }

    IEnumerator TweenShaderColorAndLMOpacity(Color CurrentColor, Color NewColor,float CurrentLightmapOpacity, float NewLightmapOpacity,
        float CurrentHlAmount, float NewHlAmount, 
        Color CurrentHlColor, Color NewHlColor,
        Color CurrentNightColor, Color NewNightColor,
        float time)
    {
        // For example, time 2 with a fixed step of 0.02 gives 100 iterations, and lerp positions
        // run 0, 0.01, up to 0.99.
        float TimesOfAStep = time/Time.fixedDeltaTime;
        for (int i = 0; i < TimesOfAStep; i++)
        {
            float lerpPosition = i * Time.fixedDeltaTime/time;
            Shader.SetGlobalColor("_TimeOfDayColor", Color.Lerp(CurrentColor, NewColor, lerpPosition));
            Shader.SetGlobalFloat("_LightnessAmount", Mathf.Lerp(CurrentHlAmount, NewHlAmount,lerpPosition));
            Shader.SetGlobalColor("_HighlightsColor",  Color.Lerp(CurrentHlColor, NewHlColor, lerpPosition));
            Shader.SetGlobalColor("_LP_Color", Color.Lerp(CurrentNightColor, NewNightColor, lerpPosition));
            Shader.SetGlobalFloat("_LM_opacity",  1f - Mathf.Clamp01(Mathf.Lerp(CurrentLightmapOpacity, NewLightmapOpacity,lerpPosition)));
            // Waiting for the fixed update makes the step count, not the frame rate, set the
            // length of the transition.
            yield return new WaitForFixedUpdate();
        }
        
    }

    /// <summary>
    /// Edit mode applies the target fog at once. Play mode moves from the given current values to
    /// the target over `time` seconds.
    /// </summary>
    private void ChangeFog(Color FogColor, float FogStart, float FogEnd, bool Tween = false, float time = 2, 
        Color CurrentColor = new Color(), float CurrentStart = 22, float CurrentEnd = 100)
    {
        
        
        if (!Application.isPlaying)
        {
            RenderSettings.fogColor = FogColor;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = FogStart;
            RenderSettings.fogEndDistance = FogEnd;    
        } 
        else
        {
            StartCoroutine(TweenFog(CurrentColor, FogColor, CurrentStart,FogStart,CurrentEnd,FogEnd, time));
        }
    }
    IEnumerator TweenFog(Color CurrentColor, Color NewColor, float CurrentStart, float NewStart, float CurrentEnd, float NewEnd, float time)
    {
        float TimesOfAStep = time/Time.fixedDeltaTime;
        
        // Start and end distances only affect linear fog, so the mode is forced before the
        // distances are animated.
        RenderSettings.fogMode = FogMode.Linear;
        for (int i = 0; i < TimesOfAStep; i++)
        {
            float lerpPosition = i * Time.fixedDeltaTime/time;
            RenderSettings.fogColor = Color.Lerp(CurrentColor, NewColor, lerpPosition);
            RenderSettings.fogStartDistance = Mathf.Lerp(CurrentStart, NewStart,lerpPosition);
            RenderSettings.fogEndDistance = Mathf.Lerp(CurrentEnd, NewEnd,lerpPosition);
            yield return new WaitForFixedUpdate();
        }
    }
    
}

/// <summary>
/// Serializable preset edited in the inspector. Name and WeatherAtTime together form the lookup
/// key. New entries start with fog from 28.4 to 97.8 and a lightmap opacity of 1.
/// </summary>
[System.Serializable]
public class TimeOfDayColorParameters
{
    public string Name;
    public WeatherType WeatherAtTime; 
    public bool Addictive;
    public Color DayColor;
    public bool DayColorMultiply;
    public Color NightColorForUnlits;
    public Color HighlightsColor;
    public float HighlightsLightnessAmount;
    public Color FogColor;
    public float FogStart = 28.4f;
    public float FogEnd = 97.8f;
    public Color CameraBackgroundColor;
    public float LightmapOpacity = 1;

    /// <summary>
    /// Second half of the preset lookup key; callers that pass only a name get sunny.
    /// </summary>
    public enum WeatherType
    {
        sunny,
        rainy
    }
}
