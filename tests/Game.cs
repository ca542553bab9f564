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

    public static GameManager Boot(string dataDir = null)
    {
        Engine.Reset();
        TradPlusManager.Reset();
        TradPlusAndroid.Reset();
        Application.streamingAssetsPath = null;
        Application.persistentDataPath = dataDir ?? NewDataDir();
        bool ready = false;
        Action onReady = () => ready = true;
        GameManager.GameInitReadyAction += onReady;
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

    public static void NoErrors()
    {
        Assert.Empty(Engine.Errors);
    }
}
