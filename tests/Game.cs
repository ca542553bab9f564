using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the start program does, on a fresh engine and a data folder of the test's own.
/// </summary>
public static class Game
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bomber-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Boots on a fresh engine; scene makes what the start scene holds beside the GameManager.</summary>
    public static GameManager Boot(string dataDir = null, Action scene = null)
    {
        Engine.Reset();
        TradPlusManager.Reset();
        TradPlusAndroid.Reset();
        Application.streamingAssetsPath = null;
        Application.persistentDataPath = dataDir ?? NewDataDir();
        bool ready = false;
        Action onReady = () => ready = true;
        GameManager.GameInitReadyAction += onReady;
        scene?.Invoke();
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        bool booted = Engine.StepUntil(() => ready);
        GameManager.GameInitReadyAction -= onReady;
        Assert.True(booted);
        NoErrors();
        return manager;
    }

    /// <summary>Steps frames of 1/60 s for the given game time and checks that no script threw.</summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Step(1 / 60f);
        NoErrors();
    }

    /// <summary>Steps frames until the condition holds, for at most the given game time.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60) && !condition(); i++)
            Engine.Step(1 / 60f);
        NoErrors();
        return condition();
    }

    public static void NoErrors()
    {
        Assert.Empty(Engine.Errors);
    }
}
