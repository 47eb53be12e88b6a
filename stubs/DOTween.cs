// Stand-in for DOTween: fades a CanvasGroup over frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public class Tween {
    internal object m_id;
    internal Action m_onComplete;

    public Tween OnComplete(Action p_action) { m_onComplete = p_action; return this; }
    public Tween SetId(object p_id) { m_id = p_id; return this; }
}

public static class DOTween {
    private static readonly List<Tween> s_tweens = new();

    /// <summary>
    /// Matches only ids set by SetId and returns nothing, unlike DOTween, whose Kill also matches
    /// targets and returns the count.
    /// </summary>
    public static void Kill(object p_id) => s_tweens.RemoveAll(p_tween => p_id.Equals(p_tween.m_id));

    public static Tween DOFade(this CanvasGroup p_target, float p_endValue, float p_duration) {
        Tween tween = new();
        s_tweens.Add(tween);
        PlayerLoop.Step(FadeCor());
        return tween;

        IEnumerator FadeCor() {
            float start = p_target.alpha, time = 0;
            do {
                yield return null;
                if (!s_tweens.Contains(tween)) yield break;
                time += Time.deltaTime;
                p_target.alpha = start + (p_endValue - start) * Math.Min(time / p_duration, 1);
            } while (time < p_duration);
            p_target.alpha = p_endValue;
            s_tweens.Remove(tween);
            tween.m_onComplete?.Invoke();
        }
    }
}
