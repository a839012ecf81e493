using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen overlay that fades in (to cover the screen) and out (to show it) over
/// fadeTime, then runs onDone (null allowed).
/// </summary>
public class FadeScreenController : MSingleton<FadeScreenController>
{
    public Image overlay;
    public float fadeTime = 0.3f;

    public void FadeIn(Action onDone, bool realtime)
    {
        StartCoroutine(Fade(0f, 1f, onDone, realtime));
    }

    public void FadeOut(Action onDone, bool realtime)
    {
        StartCoroutine(Fade(1f, 0f, onDone, realtime));
    }

    /// <summary>
    /// With realtime the fade runs on unscaled time, so it also ends while the game is paused.
    /// The overlay is hidden once it has faded out.
    /// </summary>
    private IEnumerator Fade(float from, float to, Action onDone, bool realtime)
    {
        overlay.gameObject.SetActive(true);

        for (float t = 0f; t < fadeTime; t += realtime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            SetAlpha(Mathf.Lerp(from, to, t / fadeTime));
            yield return null;
        }

        SetAlpha(to);
        overlay.gameObject.SetActive(to > 0f);

        if (onDone != null)
        {
            onDone();
        }
    }

    private void SetAlpha(float alpha)
    {
        var color = overlay.color;
        color.a = alpha;
        overlay.color = color;
    }
}
