using System;
using System.Collections.Generic;
using System.IO;
using CustomTools;
using UnityEngine;
using Xunit;

public class ObveToTests {
    private static void Frames(int p_count) {
        for (int i = 0; i < p_count; i++) PlayerLoop.RunFrame(0.25f);
    }

    private static ToolManager Tools() {
        new GameObject().AddComponent<ToolManager>();
        Frames(1);
        return ToolManager.Instance;
    }

    [Fact]
    public void DelayActionRunsOnceAfterTheDelay() {
        int runs = 0;
        Tools().DelayAction(() => runs++, 0.5f);
        Frames(1);
        Assert.Equal(0, runs);
        Frames(2);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void InstantiateGameObjectMakesOrClonesNamedAndParented() {
        GameObject parent = new(), original = new("Slime");
        GameObject made = ToolManager.InstantiateGameObject(null, "Made", parent.transform), clone = ToolManager.InstantiateGameObject(original, null, parent.transform);
        Assert.Equal(("Made", "Slime", parent.transform, parent.transform), (made.name, clone.name, made.transform.parent, clone.transform.parent));
        Assert.NotSame(original, clone);
    }

    [Fact]
    public void SavedJsonLoadsBackAndAMissingFileGivesNull() {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        ToolManager.SaveJsonData("save.json", new() { { "name", "say \"hi\"" }, { "score", 3 } });
        Dictionary<string, string> data = ToolManager.LoadJsonData("save.json", new() { "name", "score" });
        Assert.Equal(("say \"hi\"", "3"), (data["name"], data["score"]));
        Assert.Null(ToolManager.LoadJsonData("missing.json", new()));
    }

    [Fact]
    public void FadesReachTheirAlphaOverTheDurationAndANewFadeStopsTheOld() {
        CanvasGroup group = new GameObject().AddComponent<CanvasGroup>();
        int fadedIn = 0, fadedOut = 0;
        ToolManager.DoTweenFadeInCanvasGroup(group, 0.5f, () => fadedIn++);
        Frames(1);
        Assert.Equal((0.5f, true), (group.alpha, group.gameObject.activeSelf));
        Frames(2);
        Assert.Equal((1f, 1), (group.alpha, fadedIn));
        ToolManager.DoTweenFadeInCanvasGroup(group, 0.5f, () => fadedIn++);
        Frames(1);
        ToolManager.DoTweenFadeOutCanvasGroup(group, 0.5f, () => fadedOut++);
        Frames(4);
        Assert.Equal((0f, false, 1, 1), (group.alpha, group.gameObject.activeSelf, fadedIn, fadedOut));
    }

    [Fact]
    public void LookAtTargetTurnsBySpeedTimesDeltaTimeAndKeepsALockedAxisFlat() {
        ToolManager tools = Tools();
        Transform turned = new GameObject().transform, target = new GameObject().transform;
        target.position = new Vector3(4, 3, 0);
        tools.LookAtTarget(turned, target, 0.4f);
        Assert.Equal(2 * MathF.Sin(0.05f), Vector3.Distance(turned.forward, Vector3.forward), 4);
        Rigidbody body = new GameObject().AddComponent<Rigidbody>();
        tools.LookAtTarget(body, target, 100);
        Assert.Equal(new Vector3(0.8f, 0.6f, 0), body.transform.forward);
        tools.LookAtTarget(body, target, 100, false, true);
        Assert.Equal(Vector3.right, body.transform.forward);
    }
}
