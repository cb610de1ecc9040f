using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh world and its own empty data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable(Application.DataPathVariable, dataPath);
        Host.Reset();
    }

    /// <summary>The first scene (GameInit and the data sheets), then a frame so Start runs.</summary>
    protected static void StartGame()
    {
        Scenes.BuildFirstScene();
        Frames(1);
    }

    /// <summary>A launch on a saved game as the start boots: the first scene, the loader and the GameMasterController's
    /// handlers, then the frames until the menu is up.</summary>
    protected static void Boot()
    {
        SaveLoadHandler.Save("TimeFirstOpenGame", true);
        Scenes.Register();
        Scenes.BuildFirstScene();
        Scenes.BuildBoot();
        for (int i = 0; i < 600 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != GameDataInfo.SCENE_NAME_MENU; i++) Frames(1);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step(1f / 60f);
    }

    /// <summary>A new launch on the same data folder.</summary>
    protected static void Relaunch()
    {
        Host.Reset();
        StartGame();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
