// Stand-in for EZ Camera Shake: shakes position only; the engine stand-in has no roll.
using System;
using System.Collections;
using UnityEngine;

namespace EZCameraShake;

public class CameraShaker : MonoBehaviour {
    public static CameraShaker Instance { get; private set; }

    private Vector3 m_restPosition;

    private void Awake() {
        Instance = this;
        m_restPosition = transform.localPosition;
    }

    /// <summary>
    /// p_rotInfluence is ignored and nothing is returned, unlike EZ Camera Shake, which also
    /// rotates and returns the shake instance.
    /// </summary>
    public void ShakeOnce(float p_magnitude, float p_roughness, float p_fadeInTime, float p_fadeOutTime, Vector3 p_posInfluence, Vector3 p_rotInfluence) {
        StartCoroutine(ShakeCor());

        IEnumerator ShakeCor() {
            float seed = Random.Shared.Next(1000), duration = p_fadeInTime + p_fadeOutTime;
            for (float time = 0; time < duration; time += Time.deltaTime) {
                float fade = p_magnitude * (time < p_fadeInTime ? time / p_fadeInTime : (duration - time) / p_fadeOutTime), noise = seed + time * p_roughness;
                transform.localPosition = m_restPosition + new Vector3(MathF.Sin(noise) * p_posInfluence.x, MathF.Sin(noise * 1.3f + 2) * p_posInfluence.y, MathF.Sin(noise * 1.7f + 4) * p_posInfluence.z) * fade;
                yield return null;
            }
            transform.localPosition = m_restPosition;
        }
    }
}
