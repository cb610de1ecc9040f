// The start: does the host's part for the game. It points the save folder at a folder of its own, builds the
// objects of the game's first scene, runs frames and prints what came up.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Environment.SetEnvironmentVariable(Application.DataPathVariable, Path.Combine(AppContext.BaseDirectory, "PersistentData"));
        Host.Reset();
        Scenes.BuildFirstScene();
        Host.Run(1f);

        Console.WriteLine("Frame rate " + Application.targetFrameRate + ", vSync " + QualitySettings.vSyncCount
            + ", Unity logging " + (Debug.unityLogger.logEnabled ? "on" : "off"));
        Console.WriteLine("Sheets filled from the data file:");
        foreach (var sheet in typeof(GameInit).Assembly.GetTypes().Where(t => t.Name.EndsWith("Sheet")).OrderBy(t => t.Name))
        {
            var rows = (System.Collections.ICollection)sheet.GetMethod("GetDictionary").Invoke(null, null);
            Console.WriteLine("  " + sheet.Name + ": " + rows.Count + " rows");
        }
    }
}

/// <summary>What the game's scenes hold, built in code as the scene files would have them.</summary>
public static class Scenes
{
    /// <summary>The first scene: one object holding GameInit, whose data set is the asset the scene references.</summary>
    public static GameInit BuildFirstScene()
    {
        var holder = new GameObject("GameInit");
        holder.SetActive(false);
        var gameInit = holder.AddComponent<GameInit>();
        Host.Set(gameInit, "set", Resources.Load<SerializableSet>("SerializableSet"));
        holder.SetActive(true);
        return gameInit;
    }
}
