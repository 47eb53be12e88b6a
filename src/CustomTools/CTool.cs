/*
 * Passes a message straight to Debug.LogWarning.
 */
using UnityEngine;

namespace CustomTools {
    public static class CTool {
        public static void DebugLogWarning(string p_message) {
            Debug.LogWarning(p_message);
        }
    }
}
