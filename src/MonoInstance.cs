/*
 * Gives each subclass T its own static Instance, set to whichever of its components last ran
 * Awake.
 */
using UnityEngine;

public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T> {
    public static T Instance { get; private set; }

    protected virtual void Awake() {
        Instance = this as T;
    }
    protected virtual void OnEnable() {
    }
}
