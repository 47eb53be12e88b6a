/*
 * Collects shared helpers: coroutine-based delayed callbacks, GameObject creation, a small JSON
 * store under the application data folder, DOTween fades for CanvasGroups, and per-frame turning
 * toward a target. SaveJsonData writes an array of single-property objects, and LoadJsonData reads
 * that array back when it is given the keys in the same order. Both fade methods use one tween id
 * per CanvasGroup, so starting either one cancels a fade still running on that group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DG.Tweening;
using LitJson;
using UnityEngine;

namespace CustomTools {
    public class ToolManager : MonoInstance<ToolManager> {

        /// <summary>
        /// Runs p_action once after p_delay seconds of scaled game time. The coroutine belongs to
        /// this component, so it stops if this GameObject is deactivated or destroyed first.
        /// </summary>
        public void DelayAction(Action p_action, float p_delay) {
            StartCoroutine(DelayActionCor(p_action, p_delay));
        }
        public IEnumerator DelayActionCor(Action p_action, float p_delay) {
            yield return new WaitForSeconds(p_delay);
            p_action();
        }

        public static GameObject InstantiateGameObject(GameObject p_gameObj = null, string p_name = null, Transform p_parent = null) {
            GameObject instantiatedObj = p_gameObj == null ? new GameObject() : Instantiate(p_gameObj);
            if (p_parent != null) {
                instantiatedObj.transform.parent = p_parent;
            }
            // Uses p_name when it is given. Otherwise a clone takes the prefab's own name, which
            // drops the "(Clone)" suffix Unity adds, and a new empty object keeps its default
            // name.
            instantiatedObj.name = p_name == null ? (p_gameObj == null ? instantiatedObj.name : p_gameObj.name) : p_name;
            return instantiatedObj;
        }

        /// <summary>
        /// Element i of the JSON array must hold the property named p_dataNameList[i]. For example,
        /// [{"hp":5},{"id":"x"}] with names ["hp","id"] gives hp→"5" and id→"x". The name list
        /// needs at least as many entries as the array has, and a duplicate name makes
        /// Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, string> LoadJsonData(string p_dataPath, List<string> p_dataNameList) {
            string filePath = Application.dataPath + "/" + p_dataPath;
            if (!File.Exists(filePath)) {
                CTool.DebugLogWarning("JSON file does not exist");
                // Null, not an empty dictionary, marks a missing file, empty text or an unparsed
                // document, so callers must check for it.
                return null;
            }
            string json = File.ReadAllText(filePath);
            if (string.IsNullOrEmpty(json)) return null;
            JsonData jsonData = JsonMapper.ToObject(json);
            if (jsonData == null) return null;
            Dictionary<string, string> jsonDict = new Dictionary<string, string>();

            for (int i = 0; i < jsonData.Count; i++) {
                jsonDict.Add(p_dataNameList[i], jsonData[i][p_dataNameList[i]].ToString());
            }
            return jsonDict;
        }

        public static void SaveJsonData(string p_dataPath, Dictionary<string, object> p_data) {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);
            writer.WriteArrayStart();
            for (int i = 0; i < p_data.Count; i++) {
                writer.WriteObjectStart();
                string key = p_data.ElementAt(i).Key;
                writer.WritePropertyName(key);
                // Every value is stored as a string through ToString, so numbers come back as
                // text. The positions follow the dictionary's enumeration order, and the loader's
                // name list must match that order.
                writer.Write(p_data[key].ToString());
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
            File.WriteAllText(Application.dataPath + "/" + p_dataPath, sb.ToString());
        }

        public static void DoTweenFadeInCanvasGroup(CanvasGroup p_canvasGroup, float p_fadeDur, Action p_onCompleteCallback = null) {
            // Killing this id first stops any fade in or out already running on the same group, so
            // two tweens never drive alpha at once.
            DOTween.Kill(p_canvasGroup.GetInstanceID() + "fadeCanvasGroup");
            p_canvasGroup.alpha = 0;
            p_canvasGroup.gameObject.SetActive(true);
            p_canvasGroup.DOFade(1, p_fadeDur).OnComplete(() => {
                p_onCompleteCallback?.Invoke();
            }).SetId(p_canvasGroup.GetInstanceID() + "fadeCanvasGroup"); 
        }
        public static void DoTweenFadeOutCanvasGroup(CanvasGroup p_canvasGroup, float p_fadeDur, Action p_onCompleteCallback = null) {
            DOTween.Kill(p_canvasGroup.GetInstanceID() + "fadeCanvasGroup");
            p_canvasGroup.alpha = 1;
            p_canvasGroup.DOFade(0, p_fadeDur).OnComplete(() => {
                // Deactivation waits for the tween to end. A fade killed early by a new fade skips
                // this callback and leaves the object active.
                p_canvasGroup.gameObject.SetActive(false);
                p_onCompleteCallback?.Invoke();
            }).SetId(p_canvasGroup.GetInstanceID() + "fadeCanvasGroup");
        }

        public void LookAtTarget(Transform p_targetToRotate, Transform p_target, float p_rotateSpeed, bool p_lockX = false, bool p_lockY = false, bool p_lockZ = false) {
            Vector3 lookDirection = GetDirection(p_targetToRotate, p_target, p_lockX, p_lockY, p_lockZ);

            // p_rotateSpeed is in radians per second because it is scaled by deltaTime into the
            // step for one frame, so the method must be called every frame to finish the turn.
            Vector3 newDir = Vector3.RotateTowards(p_targetToRotate.forward, lookDirection, p_rotateSpeed * Time.deltaTime, 0f);

            p_targetToRotate.rotation = Quaternion.LookRotation(newDir);
        }

        public void LookAtTarget(Rigidbody p_targetRBodyToRotate, Transform p_target, float p_rotateSpeed, bool p_lockX = false, bool p_lockY = false, bool p_lockZ = false) {
            Vector3 lookDirection = GetDirection(p_targetRBodyToRotate.transform, p_target, p_lockX, p_lockY, p_lockZ);

            Vector3 newDir = Vector3.RotateTowards(p_targetRBodyToRotate.transform.forward, lookDirection, p_rotateSpeed * Time.deltaTime, 0f);

            p_targetRBodyToRotate.MoveRotation(Quaternion.LookRotation(newDir));
        }

        /// <summary>
        /// Locking an axis zeroes that component. For example, a target at (3,5,4) seen from the
        /// origin with Y locked gives (3,0,4), a turn around the vertical axis only.
        /// </summary>
        public Vector3 GetDirection(Transform p_targetToRotate, Transform p_target, bool p_lockX = false, bool p_lockY = false, bool p_lockZ = false) {
            Vector3 direction = p_target.position - p_targetToRotate.position;
            if (p_lockX) direction.x = 0;
            if (p_lockY) direction.y = 0;
            if (p_lockZ) direction.z = 0;
            return direction;
        }
    }
}
