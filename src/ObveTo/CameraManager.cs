/*
 * Keeps the camera at a fixed offset from a followed target on every frame; the target is either
 * the player taken from GameManager or a Transform set through NewTarget. Following and panning
 * run as coroutines gated by two flags. ChangeTarget clears the follow flag so the follow loop
 * stops, then pans at a fixed speed until the camera reaches the new offset and switches back to
 * following. ShakeCamera passes the serialized shake settings to EZCameraShake's shaker.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;

namespace ObveTo {
    public class CameraManager : MonoInstance<CameraManager> {

        [Header("Shake Settings")]
        [SerializeField] private float m_shakeMagnitude = 4;//amplitude of shake
        [SerializeField] private float m_shakeRoughness = 4;//frequency of shake
        [SerializeField] private float m_shakeFadeInTime = 0.1f;
        [SerializeField] private float m_shakeFadeOutTime = 1;
        [SerializeField] private Vector3 m_shakePosInfluence;
        [SerializeField] private Vector3 m_shakeRotInfluence;

        [SerializeField] private Camera m_cam;
        [SerializeField] private float m_cameraHeightLimit;
        [SerializeField] private float m_cameraXOffset;
        [SerializeField] private float m_cameraYOffset;
        [SerializeField] private float m_cameraZOffset;

        public Camera Cam { get { return m_cam; } }
        public Transform NewTarget { set { m_newTarget = value; } }

        private bool m_isFollowTarget = true;
        private Transform m_newTarget;

        private bool m_isChangingTarget;

        private float m_camHeightAdjust;
        private Vector3 m_followVelocity;
        private float m_oldDistBetweenPlayers;

        protected override void OnEnable() {
            // The offset scales its axes by the camera's own right.x and forward.z. For example, a
            // camera facing +z, a target at the origin, a height limit of 10, Y offset 2, Z offset
            // 5 and X offset 0 put the camera at (0, 8, -5).
            Vector3 camPos = GameManager.Instance.Player.transform.position + Vector3.up * m_cameraHeightLimit + -Vector3.right * transform.right.x * m_cameraXOffset + -Vector3.forward * transform.forward.z * m_cameraZOffset + -Vector3.up * m_cameraYOffset;
            transform.position = camPos;
            EnableCameraFollow(true);
        }

        private void EnableCameraFollow(bool p_isPlayerTarget) {
            m_isFollowTarget = true;
            m_isChangingTarget = false;
            StartCoroutine(CameraFollowCor(p_isPlayerTarget));
        }
        /// <summary>
        /// The same offset is recomputed each frame. Following a non-player target needs NewTarget
        /// set first, or m_newTarget is null. The loop exits on the first frame after
        /// m_isFollowTarget is cleared.
        /// </summary>
        private IEnumerator CameraFollowCor(bool p_isPlayerTarget) {
            while (m_isFollowTarget) {
                Vector3 newTargetPos = Vector3.zero;
                
                if(p_isPlayerTarget) {
                    newTargetPos = GameManager.Instance.Player.transform.position + Vector3.up * m_cameraHeightLimit;
                }
                else {
                    newTargetPos = m_newTarget.position + Vector3.up * m_cameraHeightLimit;
                }

                Vector3 offsetFromTarget = newTargetPos + -Vector3.right * transform.right.x * m_cameraXOffset + -Vector3.forward * transform.forward.z * m_cameraZOffset + -Vector3.up * m_cameraYOffset;
                if(offsetFromTarget != transform.position) {
                    transform.localPosition = offsetFromTarget;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        public void ChangeTarget(bool p_isPlayerTarget, float p_panSpeed, System.Action p_onComplete = null) {
            m_isFollowTarget = false;
            m_isChangingTarget = true;
            StartCoroutine(ChangeTargetCor(p_isPlayerTarget, p_panSpeed, p_onComplete));
        }
        /// <summary>
        /// The target is read again every frame, so a moving target is chased until caught.
        /// MoveTowards lands exactly on the goal once it is within one step, so the zero-distance
        /// test below is reached.
        /// </summary>
        private IEnumerator ChangeTargetCor(bool p_isPlayerTarget, float p_panSpeed, System.Action p_onComplete = null) {
            while (m_isChangingTarget) {
                Vector3 target = p_isPlayerTarget ? GameManager.Instance.Player.transform.position : m_newTarget.position;

                target += Vector3.up * m_cameraHeightLimit;

                Vector3 offsetFromTarget = target + -Vector3.right * transform.right.x * m_cameraXOffset + -Vector3.forward * transform.forward.z * m_cameraZOffset + -Vector3.up * m_cameraYOffset;
                transform.position = Vector3.MoveTowards(transform.position, offsetFromTarget, Time.deltaTime * p_panSpeed);

                if(Vector3.Distance(transform.position, offsetFromTarget) <= 0) {
                    // EnableCameraFollow clears m_isChangingTarget, so this loop ends after the
                    // next yield while a new follow coroutine takes over.
                    EnableCameraFollow(p_isPlayerTarget);
                    p_onComplete?.Invoke();
                }

                yield return new WaitForEndOfFrame();
            }
        }

        public void ShakeCamera() {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(m_shakeMagnitude, m_shakeRoughness, m_shakeFadeInTime, m_shakeFadeOutTime, m_shakePosInfluence, m_shakeRotInfluence);
        }
    }
}
