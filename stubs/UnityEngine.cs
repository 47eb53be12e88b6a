// Stand-in for the Unity engine: it draws nothing; PlayerLoop runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;

    public Vector3(float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude < 1e-5f ? zero : this * (1 / magnitude);

    public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
    public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => p_a + -p_b;
    public static Vector3 operator -(Vector3 p_a) => p_a * -1;
    public static Vector3 operator *(Vector3 p_a, float p_d) => new(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);
    public static bool operator ==(Vector3 p_a, Vector3 p_b) => Distance(p_a, p_b) < 1e-5f;
    public static bool operator !=(Vector3 p_a, Vector3 p_b) => !(p_a == p_b);
    public override bool Equals(object p_other) => p_other is Vector3 v && this == v;
    public override int GetHashCode() => 0;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

    public static float Distance(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude;

    public static Vector3 MoveTowards(Vector3 p_current, Vector3 p_target, float p_maxDelta) {
        Vector3 move = p_target - p_current;
        return move.magnitude <= p_maxDelta ? p_target : p_current + move.normalized * p_maxDelta;
    }

    public static Vector3 RotateTowards(Vector3 p_current, Vector3 p_target, float p_maxRadians, float p_maxMagnitude) {
        Vector3 a = p_current.normalized, b = p_target.normalized;
        float angle = MathF.Acos(Math.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1, 1)), turn = MathF.Min(angle, p_maxRadians), length = p_current.magnitude;
        if (angle < 1e-5f) return MoveTowards(p_current, p_target, p_maxMagnitude);
        return (a * MathF.Sin(angle - turn) + b * MathF.Sin(turn)) * ((length + Math.Clamp(p_target.magnitude - length, -p_maxMagnitude, p_maxMagnitude)) / MathF.Sin(angle));
    }
}

public struct Quaternion {
    internal Vector3 m_forward;

    public static Quaternion LookRotation(Vector3 p_forward) => new() { m_forward = p_forward.normalized };
}

public class Object {
    private static int s_lastId;
    private readonly int m_id = ++s_lastId;
    public string name;

    public int GetInstanceID() => m_id;

    /// <summary>
    /// Copies only name, position and rotation; Unity's Instantiate also copies components and
    /// children.
    /// </summary>
    public static GameObject Instantiate(GameObject p_original) {
        GameObject clone = new(p_original.name + "(Clone)");
        clone.transform.position = p_original.transform.position;
        clone.transform.rotation = p_original.transform.rotation;
        return clone;
    }
}

public class GameObject : Object {
    private readonly List<Component> m_components = new();
    public readonly Transform transform = new();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string p_name = "New Game Object") {
        name = p_name;
        transform.gameObject = this;
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new() { gameObject = this };
        m_components.Add(component);
        // Awake runs even on an inactive object; Unity defers it until the object is activated.
        Call(component, "Awake");
        if (activeSelf) Call(component, "OnEnable");
        return component;
    }

    public void SetActive(bool p_value) {
        // Only Awake and OnEnable are ever called; Start, Update and OnDisable never run, unlike
        // Unity.
        if (p_value && !activeSelf) m_components.ForEach(p_component => Call(p_component, "OnEnable"));
        activeSelf = p_value;
    }

    private static void Call(Component p_component, string p_method) {
        p_component.GetType().GetMethod(p_method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(p_component, null);
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Transform : Component {
    private Transform m_parent;
    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.LookRotation(Vector3.forward);

    /// <summary>
    /// Parent rotation is ignored; Unity's world position also applies the parent's rotation and
    /// scale.
    /// </summary>
    public Vector3 position {
        get => localPosition + (m_parent?.position ?? Vector3.zero);
        set => localPosition = value - (m_parent?.position ?? Vector3.zero);
    }
    public Transform parent {
        get => m_parent;
        set { Vector3 worldPosition = position; m_parent = value; position = worldPosition; }
    }
    public Vector3 forward => rotation.m_forward;
    /// <summary>
    /// Flattened to the horizontal plane, unlike Unity's right, which tilts with the rotation.
    /// </summary>
    public Vector3 right => new Vector3(forward.z, 0, -forward.x).normalized;
}

public class MonoBehaviour : Component {
    public void StartCoroutine(IEnumerator p_routine) => PlayerLoop.Step(p_routine);
}

public class Camera : MonoBehaviour { }

public class CanvasGroup : Component {
    public float alpha = 1;
}

public class Rigidbody : Component {
    public void MoveRotation(Quaternion p_rotation) => transform.rotation = p_rotation;
}

public class WaitForSeconds(float p_seconds) {
    internal float m_seconds = p_seconds;
}

public class WaitForEndOfFrame { }

public static class Time {
    public static float deltaTime;
}

public static class Application {
    public static string dataPath = Environment.CurrentDirectory;
}

public static class Debug {
    public static void LogWarning(object p_message) => Console.Error.WriteLine(p_message);
}

public class SerializeField : Attribute { }

public class Header : Attribute {
    public Header(string p_header) { }
}

public static class PlayerLoop {
    private static List<(IEnumerator, float)> s_routines = new();

    public static void RunFrame(float p_deltaTime) {
        List<(IEnumerator, float)> routines = s_routines;
        s_routines = new();
        Time.deltaTime = p_deltaTime;
        foreach ((IEnumerator routine, float wait) in routines) {
            if (wait > p_deltaTime + 1e-5f) s_routines.Add((routine, wait - p_deltaTime));
            else Step(routine);
        }
    }

    internal static void Step(IEnumerator p_routine) {
        // WaitForEndOfFrame and any other yield wait one full frame here; Unity resumes
        // WaitForEndOfFrame later in the same frame.
        if (p_routine.MoveNext()) s_routines.Add((p_routine, (p_routine.Current as WaitForSeconds)?.m_seconds ?? 0));
    }
}
