/*
 * xUnit tests that drive ToolManager and CameraManager frame by frame, with Frames running
 * PlayerLoop at 0.25 s per frame, so delays, speeds and fade durations are checked in
 * quarter-second steps. Tests that use a manager's Instance call Scene.Load first, which builds a
 * new scene and replaces those instances; the others use static ToolManager members or bare
 * objects. PlayerLoop keeps its routines in a static list, so routines left from one test keep
 * stepping in later tests' frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomTools;
using ObveTo;
using UnityEngine;
using Xunit;

public class ObveToTests {
    private static void Frames(int p_count) {
        for (int i = 0; i < p_count; i++) PlayerLoop.RunFrame(0.25f);
    }

    [Fact]
    public void DelayActionRunsOnceAfterTheDelay() {
        int runs = 0;
        Scene.Load();
        ToolManager.Instance.DelayAction(() => runs++, 0.5f);
        Frames(1);
        Assert.Equal(0, runs);
        // After three frames (0.75 s) the 0.5 s delay has passed and the action has run exactly
        // once.
        Frames(2);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void InstantiateGameObjectMakesOrClonesNamedAndParented() {
        GameObject parent = new(), original = new("Slime");
        // The clone is expected to be named Slime, not the Slime(Clone) that Instantiate gives.
        GameObject made = ToolManager.InstantiateGameObject(null, "Made", parent.transform), clone = ToolManager.InstantiateGameObject(original, null, parent.transform);
        Assert.Equal(("Made", "Slime", parent.transform, parent.transform), (made.name, clone.name, made.transform.parent, clone.transform.parent));
        Assert.NotSame(original, clone);
    }

    [Fact]
    public void SavedJsonLoadsBackAndAMissingFileGivesNull() {
        // A fresh temp folder keeps the save out of the working directory.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        // The quoted string checks escaping; the int 3 is expected back as the string "3".
        ToolManager.SaveJsonData("save.json", new() { { "name", "say \"hi\"" }, { "score", 3 } });
        Dictionary<string, string> data = ToolManager.LoadJsonData("save.json", new() { "name", "score" });
        Assert.Equal(("say \"hi\"", "3"), (data["name"], data["score"]));
        Assert.Null(ToolManager.LoadJsonData("missing.json", new()));
    }

    [Fact]
    public void FadesReachTheirAlphaOverTheDurationAndANewFadeStopsTheOld() {
        CanvasGroup group = new GameObject().AddComponent<CanvasGroup>();
        int calls = 0;
        ToolManager.DoTweenFadeInCanvasGroup(group, 0.5f, () => calls++);
        Frames(1);
        // Alpha must have been reset to 0 for 0.25 of the 0.5 s to give 0.5.
        Assert.Equal((0.5f, true, 0), (group.alpha, group.gameObject.activeSelf, calls));
        Frames(2);
        Assert.Equal((1f, 1), (group.alpha, calls));
        ToolManager.DoTweenFadeInCanvasGroup(group, 0.5f, () => calls += 10);
        // The fade-out must kill the fade-in, so the +10 callback never runs and calls ends at 2.
        ToolManager.DoTweenFadeOutCanvasGroup(group, 0.5f, () => calls++);
        Frames(1);
        // The object is expected to stay active until the fade-out completes.
        Assert.True(group.gameObject.activeSelf);
        Frames(4);
        Assert.Equal((0f, false, 2), (group.alpha, group.gameObject.activeSelf, calls));
    }

    [Fact]
    public void LookAtTargetTurnsBySpeedTimesDeltaTimeAndKeepsALockedAxisFlat() {
        Scene.Load();
        // One frame sets Time.deltaTime to 0.25, which LookAtTarget scales its speed by.
        Frames(1);
        ToolManager tools = ToolManager.Instance;
        Transform turned = new GameObject().transform, target = new GameObject().transform;
        target.position = new Vector3(4, 3, 0);
        tools.LookAtTarget(turned, target, 0.4f);
        // 0.4 × 0.25 = 0.1 rad turned away from the initial forward (0, 0, 1).
        Assert.Equal(0.1f, MathF.Acos(turned.forward.z), 4);
        Rigidbody body = new GameObject().AddComponent<Rigidbody>();
        tools.LookAtTarget(body, target, 100);
        // 100 × 0.25 = 25 rad covers the whole 90° turn, so forward ends at (4, 3, 0) normalized.
        Assert.Equal(new Vector3(0.8f, 0.6f, 0), body.transform.forward);
        tools.LookAtTarget(body, target, 100, false, true);
        // With the last argument true the expected forward has no y part: (1, 0, 0).
        Assert.Equal(Vector3.right, body.transform.forward);
    }

    [Fact]
    public void CameraStartsAtItsOffsetsAndFollowsThePlayer() {
        GameObject player = Scene.Load();
        Assert.Equal(new Vector3(0, 8, -5), CameraManager.Instance.transform.position);
        player.transform.position = new Vector3(3, 0, 1);
        Frames(1);
        // The player's (3, 0, 1) is added to the start position, keeping the same offsets.
        Assert.Equal(new Vector3(3, 8, -4), CameraManager.Instance.transform.position);
    }

    [Fact]
    public void ChangeTargetPansAtSpeedCallsBackAndFollowsUntilPannedBack() {
        Scene.Load();
        Frames(1);
        CameraManager camera = CameraManager.Instance;
        Transform target = new GameObject().transform;
        target.position = new Vector3(4, 0, 0);
        camera.NewTarget = target;
        int arrived = 0;
        camera.ChangeTarget(false, 4, () => arrived++);
        Frames(1);
        // Speed 4 × 0.25 s moves the camera 2 of the 4 units toward (4, 8, -5).
        Assert.Equal((new Vector3(2, 8, -5), 0), (camera.transform.position, arrived));
        target.position = new Vector3(4, 0, 2);
        Frames(4);
        // The moved target is followed: (4, 0, 2) plus the offsets gives (4, 8, -3).
        Assert.Equal((new Vector3(4, 8, -3), 1), (camera.transform.position, arrived));
        camera.ChangeTarget(true, 10);
        // At 2.5 units a frame, the √20 ≈ 4.47 back to (0, 8, -5) fits in three frames.
        Frames(3);
        Assert.Equal(new Vector3(0, 8, -5), camera.transform.position);
    }

    [Fact]
    public void ShakeCameraMovesTheCameraThenPutsItBackAtRest() {
        Scene.Load();
        Transform cam = CameraManager.Instance.Cam.transform;
        CameraManager.Instance.ShakeCamera();
        Frames(1);
        // The camera's local position inside the rig is zero at rest, so any shake shows as
        // nonzero.
        Assert.NotEqual(Vector3.zero, cam.localPosition);
        Frames(4);
        // Five frames (1.25 s) are expected to outlast the shake, which then restores the rest
        // position.
        Assert.Equal(Vector3.zero, cam.localPosition);
    }
}
