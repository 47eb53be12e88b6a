// The start: plays the engine's part for one scene.
using System;
using System.Reflection;
using CustomTools;
using EZCameraShake;
using ObveTo;
using UnityEngine;

// Builds the player, managers and camera rig; the returned player is the only object this loop
// moves itself.
GameObject player = Scene.Load();
// 120 frames of 1/60 s make two seconds, and the player ends near (6, 0, 2.4).
for (int frame = 1; frame <= 120; frame++) {
    player.transform.position += new Vector3(0.05f, 0, 0.02f);
    PlayerLoop.RunFrame(1 / 60f);
    if (frame % 20 == 0) Console.WriteLine($"frame {frame}: player {player.transform.position}, camera {CameraManager.Instance.transform.position}");
}

public static class Scene {
    public static GameObject Load() {
        GameObject player = new("Player"), rig = new("CameraRig"), cam = new("Camera");
        Set(new GameObject("GameManager").AddComponent<GameManager>(), "m_player", player);
        new GameObject("ToolManager").AddComponent<ToolManager>();
        cam.transform.parent = rig.transform;
        cam.AddComponent<CameraShaker>();
        // The rig stays inactive while CameraManager is added and these fields are set, so its
        // OnEnable first runs at SetActive(true), after they hold their values.
        rig.SetActive(false);
        CameraManager cameraManager = rig.AddComponent<CameraManager>();
        Set(cameraManager, "m_cam", cam.AddComponent<Camera>());
        Set(cameraManager, "m_cameraHeightLimit", 10f);
        Set(cameraManager, "m_cameraYOffset", 2f);
        Set(cameraManager, "m_cameraZOffset", 5f);
        Set(cameraManager, "m_shakePosInfluence", new Vector3(0.5f, 0.5f, 0));
        rig.SetActive(true);
        return player;
    }

    /// <summary>
    /// Writes a private instance field by reflection; a misspelled name makes GetField return null
    /// and SetValue throw.
    /// </summary>
    private static void Set(object p_target, string p_field, object p_value) {
        p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p_target, p_value);
    }
}
